/// <summary>
/// A Facebook friend: id, name and picture from Facebook, status from Photon (0 offline, 1 online,
/// 2 in a match).
/// </summary>
public class FacebookFriendData {
    // Facebook does not know divisions: a friend shows the lowest one.
    public const int UNKNOWN_DIVISION = Player.MAX_DIVISION;

    public string id;
    public string name;
    public string img;
    public int status;
    public int division;
}
