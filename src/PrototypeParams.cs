/// <summary>
/// A single static float array, shared process-wide and null until assigned.
/// </summary>
public static class PrototypeParams
{
    public static float[] Parameters;
}
