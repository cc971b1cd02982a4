/*
 * Exports a shared Android ITextToSpeech part that also acts as the engine's init listener. Speak
 * and OnInit both have empty bodies, so a call returns without any output.
 */
using System;
using System.Composition;
using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Cross;

using Android.Content;
using Android.Speech.Tts;
using Java.Lang;

namespace Brimeto.Ems.Platform
{
    [Shared]
    [CodeAttribute(Developers.ServiceAssistedPositioning)]
    [Export(typeof(ITextToSpeech))]
    public class TextToSpeech_Android : Java.Lang.Object, ITextToSpeech, TextToSpeech.IOnInitListener
    {
        public void Speak(string text)
        {
        }

        public void OnInit(OperationResult status)
        {
        }
    }
}
