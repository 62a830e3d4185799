/*
 * Concrete BaseView with no extra behaviour, for screens that need none.
 */
using UnityEngine;

public class EmptyView : BaseView
{
}
