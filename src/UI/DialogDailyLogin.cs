/// <summary>
/// The daily login bonus dialog: shows the streak's day and its bonus, and gives it the first time that day.
/// </summary>
public class DialogDailyLogin : Dialog
{
    void Awake()
    {
        OnClick("btnClose", Close);
        var list = Configurator.Ins.GetDailyBonusCfg();
        int day = UnityEngine.Mathf.Clamp(PlayerSave.Ins.LoginStreak, 1, list.Count);
        DailyBonusCfg bonus = list[day - 1];
        Show("Day", "Day " + day);
        Show("Reward", bonus.dollar + " dollars, " + bonus.gold + " gold");
        if (PlayerSave.Ins.LastLoginDay != Utils.GetCurrentDayOfYear())
        {
            PlayerSave.Ins.AddDollar(bonus.dollar);
            PlayerSave.Ins.AddGold(bonus.gold);
            PlayerSave.Ins.LastLoginDay = Utils.GetCurrentDayOfYear();
            PlayerSave.Ins.Save();
        }
    }
}
