// Stand-in for NGUI's UISlider (NGUI is not available here).

/// <summary>
/// A progress bar that the player could drag; here only its value is used.
/// </summary>
public class UISlider : UIProgressBar
{
}
