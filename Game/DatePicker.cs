using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One list of a DatePickerGroup: the years, months or days between the group's minDate and
/// maxDate. Picking one writes it into the group's selectDate.
/// </summary>
public class DatePicker : MonoBehaviour
{
    public enum DateType
    {
        Year,
        Month,
        Day
    }

    [SerializeField] private DateType dateType;
    [SerializeField] private GameObject dateItem;
    [SerializeField] private Transform gridLayout;

    [HideInInspector] public DatePickerGroup datePickerGroup;
    public UnityAction onDateUpdate;

    private List<GameObject> dateItemList = new List<GameObject>();

    public void Init()
    {
        RefreshDateList();
    }

    /// <summary>
    /// Rebuilds the list for the group's selected year and month.
    /// </summary>
    public void RefreshDateList()
    {
        for (int i = 0; i < dateItemList.Count; i++)
        {
            Destroy(dateItemList[i]);
        }
        dateItemList.Clear();

        DateTime selectDate = datePickerGroup.selectDate;
        int last = dateType == DateType.Year ? datePickerGroup.maxDate.Year : dateType == DateType.Month ? 12 : DateTime.DaysInMonth(selectDate.Year, selectDate.Month);
        for (int value = dateType == DateType.Year ? datePickerGroup.minDate.Year : 1; value <= last; value++)
        {
            if (!IsInRange(value))
            {
                continue;
            }
            GameObject newObject = Instantiate(dateItem, gridLayout);
            newObject.SetActive(true);
            newObject.name = value.ToString();
            newObject.GetComponentInChildren<Text>(true).text = value.ToString();
            int pickedValue = value;
            newObject.GetComponent<Button>().onClick.AddListener(() => OnDatePicked(pickedValue));
            dateItemList.Add(newObject);
        }
    }

    private bool IsInRange(int value)
    {
        DateTime selectDate = datePickerGroup.selectDate;
        DateTime minDate = datePickerGroup.minDate;
        DateTime maxDate = datePickerGroup.maxDate;
        if (dateType == DateType.Year)
        {
            return true;
        }
        if (dateType == DateType.Month)
        {
            var month = new DateTime(selectDate.Year, value, 1);
            return month >= new DateTime(minDate.Year, minDate.Month, 1) && month <= new DateTime(maxDate.Year, maxDate.Month, 1);
        }
        var day = new DateTime(selectDate.Year, selectDate.Month, value);
        return day >= minDate.Date && day <= maxDate.Date;
    }

    /// <summary>
    /// A day past the end of the new month becomes its last day, so 31 March and February give 28
    /// or 29 February.
    /// </summary>
    private void OnDatePicked(int value)
    {
        DateTime selectDate = datePickerGroup.selectDate;
        int year = dateType == DateType.Year ? value : selectDate.Year;
        int month = dateType == DateType.Month ? value : selectDate.Month;
        int day = dateType == DateType.Day ? value : selectDate.Day;
        datePickerGroup.selectDate = new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month)));
        onDateUpdate?.Invoke();
    }
}
