namespace HPProgrammableKeyAppLoader
{
    /// <summary>
    /// Kind of action a flag launches, which picks the message and state code of a failure
    /// </summary>
    public enum ActionType
    {
        Application,
        File,
        Folder,
        Website,
        Protocol
    }
}
