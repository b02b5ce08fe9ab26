/*
 * Data holder for an account's identity and three PvP power values.
 */
using UnityEngine;

public class AccountInfo
{
    public int no = 0;
    public string userID;
    public string userName;
    public string userPortrait;

    public long PvP3Power = 0;
    public long PvP5Power = 0;
    public long PvP8Power = 0;
}
