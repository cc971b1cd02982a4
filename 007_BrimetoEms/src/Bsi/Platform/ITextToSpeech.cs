/*
 * Single-method contract that speaks the given text aloud.
 */
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Platform
{
    [Code(Developers.Peter)]
    public interface ITextToSpeech
    {
        void Speak(string text);
    }
}
