/*
 * Fade modes, plain or tied to a collision, numbered from zero in order.
 */
using UnityEngine;

public enum FadeInOutStatus {
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
