// Stands in for the WPF draw engine of the spectrogram view, which does not run under Mono: a
// plain object the WinForms graph can be handed instead.
namespace Xsa.Presentation.DrawEngineBase
{
    /// <summary>
    /// The WPF draw engine; here a plain object.
    /// </summary>
    public class GTCDrawEngineWpf
    {
    }
}
