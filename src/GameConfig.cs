/*
 * Fixed game, platform and channel IDs and the login and info server endpoints.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    public const int GameID = 10002;
    public const int PlatID = 1;
    public const int ChnlID = 10001;
    public const string InfoUrl = "http://files.example:8080/app/info.txt";
    public const string LoginUrl = "http://login.example:8080/login.php";
}
