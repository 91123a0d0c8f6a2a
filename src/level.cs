/*
 * Serializable level record, built from the scene name it loads.
 */
using System;

[Serializable]
public class level
{
    public enum lvlType {Free, Stage, Mission}

    public string sceneName;
    private string[] carIDs;

    public level(string conSceneName)
    {
        sceneName = conSceneName;
    }
}
