/*
 * Holds one selected date shared by a list of DatePicker children. Awake sets the range and
 * defaults, and Init links each picker back to this group and subscribes onDateUpdate to its
 * event. When a picker reports a change, the group copies selectDate into the static selectTime,
 * writes year, month and day into the first child Text of its three buttons, and has every picker
 * refresh its list. OnDateButton shows one picker and hides the others.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DatePickerGroup : MonoBehaviour
{
    public DateTime minDate;
    public DateTime maxDate;
    public DateTime selectDate;

    public List<DatePicker> datePickerList;
    /// <summary>
    /// Static, so other code can read the last chosen date without a reference to this group. Each
    /// Awake resets it to the same default as selectDate.
    /// </summary>
    public static DateTime selectTime;

    public Button year;
    public Button month;
    public Button day;

    private void Awake()
    {
        minDate = new DateTime(1930, 1, 01);
        maxDate = new DateTime(2050, 1, 01);
        selectTime = new DateTime(2000, 1, 01);
        Init();
    }

    private void Start()
    {
        year.transform.GetChild(0).GetComponent<Text>().text = selectTime.Year.ToString();
        month.transform.GetChild(0).GetComponent<Text>().text = selectTime.Month.ToString();
        day.transform.GetChild(0).GetComponent<Text>().text = selectTime.Day.ToString();
    }

    public void Init()
    {
        selectDate = new DateTime(2000, 1, 01);
        // Awake calls Init, so every picker is linked before it can raise onDateUpdate.
        for (int i = 0; i < datePickerList.Count; i++)
        {
            datePickerList[i].datePickerGroup = this;
            datePickerList[i].Init();
            datePickerList[i].onDateUpdate += onDateUpdate;
        }
    }

    public void onDateUpdate()
    {
        // Pickers must write selectDate before raising the event, because only this copy updates
        // the static value and the buttons.
        selectTime = selectDate;
        year.transform.GetChild(0).GetComponent<Text>().text = selectTime.Year.ToString();
        month.transform.GetChild(0).GetComponent<Text>().text = selectTime.Month.ToString();
        day.transform.GetChild(0).GetComponent<Text>().text = selectTime.Day.ToString();
        for (int i = 0; i < datePickerList.Count; i++)
        {
            datePickerList[i].RefreshDateList();
        }
    }

    public void OnDateButton(int i)
    {
        for (int j = 0; j < datePickerList.Count; j++)
        {
            // An index outside 0 to Count-1 matches no picker, so every picker is hidden.
            if (j == i)
            {
                datePickerList[i].gameObject.SetActive(true);
            }
            else
            {
                datePickerList[j].gameObject.SetActive(false);
            }
        }
    }
}
