using Newtonsoft.Json;

/// <summary>
/// Header of a scene save file: which scene it saves and in which save format version. Its members come first in
/// the file (also in subclasses) so that the header can be read without the rest.
/// </summary>
public class DataSceneBase : Data
{
    [JsonProperty(Order = -2)]
    public string SceneName;

    [JsonProperty(Order = -2)]
    public int Version;
}
