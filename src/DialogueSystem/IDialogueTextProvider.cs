namespace DialogueSystem.Runtime.Core.Providers
{
    /// <summary>
    /// Source of the dialogue system's texts, looked up by id.
    /// </summary>
    public interface IDialogueTextProvider
    {
        string Get(string id);
    }
}
