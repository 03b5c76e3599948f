/*
 * Base of the buttons laid in a scroll list. It is a plain Button: it handles press, release, exit
 * and click, and leaves drags to the ScrollRect above it, so the list still scrolls when a drag
 * starts on a button. Subclasses extend the pointer handlers.
 */
using UnityEngine.UI;

public class ScrollRectBtn : Button
{
}
