using System;

public enum hierarchy
{
    nul,
    A,
    B,
    C,
    D,
    E,
    F,
    G,
    H
}

[Serializable]
public enum tos_aeb_target
{
    L0,
    L1,
    R0,
    R1,
    C0,
    C1,
    C2,
    CR0,
    CR1
}

public enum tos_collision_danger_level_e
{
    NO_DANGER,
    ATTENTION,
    PREWARN,
    ACUTEWARN,
    PARTIAL_BRAKE,
    FULL_BRAKE,
    COLLISION_UNAVOIDABLE
}

public static class CoordinateSystemTypeTOS
{
    // cdl_type of an obstacle in the leading lanes; below it (0) nothing is drawn.
    public const byte kSodLeadingLanes = 1;
}
