// Stand-in for a third-party toon shader's settings (a renderer's part): refreshing it changes nothing visible.
public class ToonStandardConfiguration
{
    public static ToonStandardConfiguration Instance { get; } = new ToonStandardConfiguration();

    public void RefreshShaderDefines()
    {
    }
}
