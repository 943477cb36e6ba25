
//Общие настройки игры
public static class All_Variables {

    //Размер игрового поля
    public static float widthWorldField = 60;
    public static float heightWorldField = 40;

    //Реклама за валюту: перерыв в минутах и полная награда в DNA
    public static int adsRewardLimitTime = 30;
    public static int maxRewardForAds = 1000;

    //Цены магазина в DNA
    public static int shopKitCost = 1000;
    public static int shopFormTypeCost = 5000;

    //Обмен: DNA за 1 LVL и цена 1 LVL в DNA
    public static int exchLVLToDNA = 1000;
    public static int exchDNAToLVL = 500;

    //Здоровье игрока и его прирост за каждое улучшение здоровья
    public static int playerBaseHealth = 100;
    public static int playerHealthPerImprove = 20;

    //Секунд до скрытия кнопки возрождения
    public static float timeToRecover = 10;

    //DNA для победы в режиме скавенджера за каждый уровень игрока
    public static int scavengerNeedMoney = 100;
}
