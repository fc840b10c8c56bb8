/*
 * Neutral, Player and Enemy use separate bits, so they combine with bitwise OR, and None is the
 * empty set.
 */
using System;

[Flags]
public enum Fractions
{
    None = 0,
    Neutral = 1,
    Player = 2,
    Enemy = 4,
}
