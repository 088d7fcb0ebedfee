/*
 * A two-valued switch setting, with Off stored as 0 and On as 1.
 */
namespace App.Content
{
    public enum SwitchState
    {
        Off = 0,
        On = 1
    }
}
