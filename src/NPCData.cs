/// <summary>
/// A guest's personal details, shown in the NPC menu.
/// </summary>
[System.Serializable]
public class NPCData
{
    public string firstName;
    public string lastName;
    public int age;
    public string job;
    public string hobby;
}
