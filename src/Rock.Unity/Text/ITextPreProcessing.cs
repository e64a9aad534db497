/*
 * Text preprocessors read a StringSpan and write into a StringBuilder; a separate interface
 * receives notifications.
 */
using System.Text;
using Rock.Text;

public interface ITextPreProcessingNotify
{
    void Notify();
}

public interface ITextPreProcessor
{
    void Handle(StringSpan input, StringBuilder output);
}
