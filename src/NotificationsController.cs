/*
 * Works out the local notifications from the profile's timers (repairs, day tasks, X3 bonus, unique
 * offer) and the reminders after 18..144 hours, and hands each to the notification service, which
 * here only logs it. The OVERTAKE_REMINDER marks when a rival overtakes the absent player.
 */
using UnityEngine;
using System;

public class NotificationsController : MonoBehaviour
{
    public static NotificationsController Instance;

    static readonly int[] REMINDER_HOURS = { 18, 24, 48, 72, 96, 120, 144 };
    const int OVERTAKE_REMINDER = 2;
    const int OFFER_WARNING_TIME = 3600;

    GameController GC;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        GC = FindObjectOfType<GameController>();
    }

    public void UpdateAllNotifications()
    {
        if (GC == null)
            return;

        foreach (MechanicInfo _mech in MechanicsController.Instance.GetMechanicsData())
            if (_mech.State == MechanicState.InWork)
                Schedule(ENotificationType.CarHasBeenRepairedMech0 + _mech.ID, _mech.GetTimer(), "Машина отремонтирована и готова к гонке!");

        if (DayTasksController.Instance.GetActiveDayTasks().Exists((_t) => { return _t.Completed; }))
            Schedule(ENotificationType.NewTasksIsAvailable, DayTasksController.Instance.GetSimpleTimer(), "Новые ежедневные задания ждут тебя!");

        AdAndPushLoadData _ap = GC.Data.AdAndPushData;
        Schedule(ENotificationType.X3BonusIsAvailable, TimersController.Instance.GetDiffInSeconds((long)_ap.X3BonusTimeEnd), "Бонус X3 за первую гонку снова доступен!");

        int _offer_left = Mathf.RoundToInt(BalanceDB.GetOfferDurationInSeconds() - (RT_OffersController.Instance.GetCurrentTimeValue() - GC.Data.Shop.CurrentUniquerOfferDate));
        if (GC.Data.Shop.CurrentUniqueOfferID != -1 && _offer_left > OFFER_WARNING_TIME)
        {
            if (_ap.NewUOPushHasntCreated)
            {
                Schedule(ENotificationType.NewUniqueOffersIsAvailable, OFFER_WARNING_TIME, "Для тебя есть уникальное предложение!");
                _ap.NewUOPushHasntCreated = false;
            }
            Schedule(ENotificationType.UniqueOffersWillEndSoon, _offer_left - OFFER_WARNING_TIME, "Уникальное предложение скоро закончится!");
        }

        for (int i = 0; i < REMINDER_HOURS.Length; i++)
            Schedule(ENotificationType.Notification18Hours + i, REMINDER_HOURS[i] * 3600, i == OVERTAKE_REMINDER ? "Соперники обгоняют тебя! Возвращайся в гонку!" : "Гонка Мира ждёт тебя!");

        _ap.ForcedChangePositionDT_Ticks = DateTime.Now.AddHours(REMINDER_HOURS[OVERTAKE_REMINDER]).Ticks;
    }

    void Schedule(ENotificationType _type, int _delay, string _text)
    {
        if (_delay > 0)
            Debug.Log("Notification " + _type + " in " + _delay + " s: " + Localiz.Native(_text));
    }
}
