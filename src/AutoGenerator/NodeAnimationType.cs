/*
 * Names four node animation kinds, valued zero to three in order.
 */
namespace AutoGenerator
{
    public enum NodeAnimationType
    {
        ClickAnim,
        HorizontalSlideAnim,
        VerticalSlideAnim,
        PoliceDogAnim,
    }
}
