/*
 * Decides, each time user data arrives, whether today's gift is due and which of ten
 * consecutive-day rewards to fire. Start subscribes the handler to both the success and failure
 * events of PlayerManager, so the check runs either way, and OnDestroy removes it. The handler
 * reads the stored day numbers from Database and counts how many days in a row end at yesterday.
 * It then fires AvailableGift plus the matching DayN event, appends today and writes the array
 * back, so a second call on the same day returns early.
 */
using Ralleria.Managers;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace API
{
    

    public class DailyReward : SingletonBehaviour<DailyReward>
    {
        /// <summary>
        /// Streak length found by the handler; it is reset to 1 on every call and the loop caps it
        /// at 10.
        /// </summary>
        public int artArdaGirilenGunAdedi = 0;
        /// <summary>
        /// Holds a day number in the same units as TodayNumber, not ticks: the largest stored day,
        /// or 0 when none is stored.
        /// </summary>
        public int lastOpenedDayTicks;

        public UnityEvent AvailableGift;

        /// <summary>
        /// Exactly one of Day1 to Day10 fires per granted gift, chosen by the streak length.
        /// </summary>
        public UnityEvent Day1;
        public UnityEvent Day2;
        public UnityEvent Day3;
        public UnityEvent Day4;
        public UnityEvent Day5;

        public UnityEvent Day6;
        public UnityEvent Day7;
        public UnityEvent Day8;
        public UnityEvent Day9;
        public UnityEvent Day10;

        /// <summary>
        /// Whole UTC days since DateTime.MinValue; the int cast truncates, so the value steps up by
        /// exactly 1 at each UTC midnight.
        /// </summary>
        public static int TodayNumber{ get{ return (int)DateTime.UtcNow.Subtract(DateTime.MinValue).TotalDays; }  }


        private static bool TodaysRewardChecked = false;

        void Start()
        {
            if (TodaysRewardChecked)
            {
                Debug.LogWarning("[DAILY-REWARD] Todays Reward Already Checked");
                return;
            }

            // Both events call the same handler, so a failed fetch still runs the check with
            // whatever Database currently holds.
            PlayerManager.Instance.UserDataReceived += OnCurrentUserDataReceived;
            PlayerManager.Instance.UserDataReceiveFailed += OnCurrentUserDataReceived;


            // Console command "day N" fires AvailableGift and DayN without reading or saving
            // stored days; int.Parse throws on non-numeric text, and numbers outside 1 to 10 fire
            // only AvailableGift.
            CConsole.ActionsWithArg.AddOrChange("day", (d) =>
             {
                 int i = int.Parse(d);
                 AvailableGift.Invoke();
                 if (i == 1) Day1.Invoke();
                 else if (i == 2) Day2.Invoke();
                 else if (i == 3) Day3.Invoke();
                 else if (i == 4) Day4.Invoke();
                 else if (i == 5) Day5.Invoke();
                 else if (i == 6) Day6.Invoke();
                 else if (i == 7) Day7.Invoke();
                 else if (i == 8) Day8.Invoke();
                 else if (i == 9) Day9.Invoke();
                 else if (i == 10) Day10.Invoke();
             });
           
        }

        private void OnDestroy()
        {
            // A destroyed PlayerManager tests false in Unity, so unsubscribing is skipped when it
            // is already gone at shutdown.
            if (!PlayerManager.Instance)
                return;
            PlayerManager.Instance.UserDataReceived -= OnCurrentUserDataReceived;
            PlayerManager.Instance.UserDataReceiveFailed -= OnCurrentUserDataReceived;
        }

        public void OnCurrentUserDataReceived()
        {
            Debug.Log("[DAILY-REWARD] OnCurrentUserDataReceived " + DateTime.UtcNow.Subtract(DateTime.MinValue).TotalDays);

            var gunler = Database.Instance.OyunaGirilenGunler;

            // With no stored days these defaults stand: the gift is day 1 and every stored day
            // counts as earlier than today.
            lastOpenedDayTicks = 0;
            artArdaGirilenGunAdedi = 1;

            if (gunler.Length > 0)
            {

                // Sorting puts the latest day last, which the early-return check and the backward
                // streak walk both rely on.
                Array.Sort(gunler);
                lastOpenedDayTicks = gunler[gunler.Length - 1];

                Debug.Log("[DAILY-REWARD] Last Opened Day:" + lastOpenedDayTicks + " Today:" + TodayNumber);
            }

            // When the latest stored day is today or later, no event fires and nothing is saved.
            if (TodayNumber <= lastOpenedDayTicks)
            {
                Debug.Log("[DAILY-REWARD] Bugünün hediyesi zaten alındı");
                return;
            }

            // Walks back while each entry equals yesterday minus i. Today 103 with days
            // [100,101,102]: i = 0, 1 and 2 match, which gives 4, so Day4 fires. A gap, a missed
            // yesterday or a duplicate ends the count, and 9 steps cap it at 10.
            for (int i = 0; i < 9; i++)
            {
                // The index test stops the walk at the array start: with two stored days, i = 2
                // would give index -1, so the loop breaks.
                if (gunler.Length - 1 - i > -1
                    && gunler[gunler.Length - 1 - i] == TodayNumber - 1 - i)
                {
                    artArdaGirilenGunAdedi++;
                    Debug.Log("[DAILY-REWARD] Gun " + artArdaGirilenGunAdedi);
                }
                else break;
            }

            // AvailableGift always fires before the day-specific event.
            AvailableGift.Invoke();
            
            if (artArdaGirilenGunAdedi == 1) Day1.Invoke();
            else if (artArdaGirilenGunAdedi == 2) Day2.Invoke();
            else if (artArdaGirilenGunAdedi == 3) Day3.Invoke();
            else if (artArdaGirilenGunAdedi == 4) Day4.Invoke();
            else if (artArdaGirilenGunAdedi == 5) Day5.Invoke();
            else if (artArdaGirilenGunAdedi == 6) Day6.Invoke();
            else if (artArdaGirilenGunAdedi == 7) Day7.Invoke();
            else if (artArdaGirilenGunAdedi == 8) Day8.Invoke();
            else if (artArdaGirilenGunAdedi == 9) Day9.Invoke();
            else if (artArdaGirilenGunAdedi == 10) Day10.Invoke();

            Debug.Log("[DAILY-REWARD] Hediye " + artArdaGirilenGunAdedi + ". Gün");

            // Appending today is what makes a later call on the same day stop at the early check.
            Array.Resize(ref gunler, gunler.Length + 1);
            gunler[gunler.Length - 1] = DailyReward.TodayNumber;
            System.Array.Sort(gunler);
            Database.Instance.OyunaGirilenGunler = gunler;
        }


       

    }
}
