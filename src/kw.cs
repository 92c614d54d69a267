/// <summary>
/// PlayerPrefs keys and the skeleton slot names of the enemies' removable parts.
/// </summary>
public class kw
{
    public const string coin = "coin";
    public const string sun = "sun";
    public const string tower = "tower";
    public const string towerState = "towerState";
    public const string endlessLevel = "endlessLevel";
    public const string isFirst = "isFirst";

    public const string pelvis = "pelvis";
    public const string head = "head";
    public const string l_hand = "l_hand";
    public const string l_arm = "l_arm";
    public const string r_hand = "r_hand";
    public const string r_arm = "r_arm";
    public const string r_shoulder = "r_shoulder";
    public const string left_hand = "left_hand";
    public const string right_hand = "right_hand";
    public const string right_arm = "right_arm";
    public const string e2_hat = "e2_hat";
    public const string e6_hat2 = "e6_hat2";
    public const string e12_body_behind = "e12_body_behind";
    public const string e12_head = "e12_head";
    public const string e12_cycle = "e12_cycle";
    public const string e13_circle2 = "e13_circle2";
    public const string e13_body_front = "e13_body_front";
}
