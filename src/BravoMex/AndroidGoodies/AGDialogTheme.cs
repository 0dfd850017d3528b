/*
 * Dialog theme choice; Default is -1, so Light is 0 and Dark 1.
 */
namespace BravoMex.AndroidGoodies {
    public enum AGDialogTheme {
        Default = -1,
        Light,
        Dark
    }
}
