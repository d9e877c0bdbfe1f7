public enum TypeQuest
{
    killElectro, killVenom, killGoblin, destroyObstacles, score, met, collectcoin, beatscore,
    useboost, usemagnet, useshield, revivehero, upgradehero, electropower, venompower, goblinpower
}
