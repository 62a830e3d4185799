/// <summary>
/// The player's scalar save values. Money, max money, sun per second and shovels are MathScript
/// decimal strings; timeOff holds DateTime ticks and dateOff a DateTime string.
/// </summary>
[System.Serializable]
public class PlayerInfo
{
    public string name = "";
    public string userID = "";
    public string fadeID = "-1";
    public int level = 1;
    public int exp = 0;
    public int rank = 0;
    public int maxLevel = 1;
    public int treeOwn = 0;
    public int maxPlaceValue = 1;
    // A new player can pay the tutorial's two level-1 pots (20, then 40).
    public string money = "60";
    public string maxMoney = "0";
    public string sunPerSecond = "0";
    public string shovel = "0";
    public long diamon = 0;
    public ulong timeOff = 0;
    public string dateOff = "";
    public bool sound = true;
    public bool bgm = true;
    public bool vip = false;
    public int bonusProduct = 0;
    public int bonusDiscount = 0;
}
