public enum SinusoidalDirectionMovement
{
    FORWARD = 1,
    BACKWARD = -1
}
