/*
 * When triggered, fires OnTriggered only if the current time lies strictly between the Before and
 * After moments, both given in device local time.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class TriggerByDateTime : TriggerBehaviour
{
    public int BeforeYear = 2018;
    public int BeforeMonth = 06;
    public int BeforeDay = 09;
    public int BeforeHour = 12;
    public int BeforeMinute;
    public int BeforeSecond;

    [Space]
    public int AfterYear = 2018;
    public int AfterMonth = 06;
    public int AfterDay = 09;
    public int AfterHour = 12;
    public int AfterMinute;
    public int AfterSecond;

    public override void Trigger()
    {

        // Values are read as local time and converted to UTC to match DateTime.UtcNow; invalid
        // values such as month 13 make the constructor throw.
        DateTime before = new DateTime(BeforeYear, BeforeMonth, BeforeDay, BeforeHour, BeforeMinute, BeforeSecond, DateTimeKind.Local).ToUniversalTime();
        DateTime after = new DateTime(AfterYear, AfterMonth, AfterDay, AfterHour, AfterMinute, AfterSecond, DateTimeKind.Local).ToUniversalTime();

        Debug.Log("TriggerByDateTime " + DateTime.UtcNow.ToString());
        Debug.Log(before.ToString() + "\n" + after.ToString());

        // Before is the window start and After its end; if After is not later than Before, nothing
        // fires.
        if (after> DateTime.UtcNow && DateTime.UtcNow > before)
        {
            OnTriggered.Invoke();
        }
    }

}
