using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Answers the next file dialog as a user would: types the path and opens it, or cancels when the
/// path is null.
/// </summary>
public static class FileDialog
{
    public static void Answer(string path)
    {
        var timer = new Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Open");
            if (dialog == null) return;
            timer.Stop();
            List<Control> controls = All(dialog).ToList();
            if (path != null) controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = path;
            controls.OfType<Button>().First(b => b.Text == (path != null ? "Open" : "Cancel")).PerformClick();
        };
        timer.Start();
    }

    private static IEnumerable<Control> All(Control control)
    {
        yield return control;
        foreach (Control child in control.Controls)
        {
            foreach (Control found in All(child)) yield return found;
        }
    }
}
