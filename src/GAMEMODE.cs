/// <summary>
/// The play mode held in DataManager.curGameMode. Nothing reads a mode yet, so it names none.
/// </summary>
public enum GAMEMODE
{
}
