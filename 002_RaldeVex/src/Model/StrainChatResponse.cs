/*
 * Shapes the recommendation reply as a thread id, the reply text and a list of suggested strains
 * whose fields match StrainsModel's names.
 */
namespace elvotor.Model;

// The strain-recommendation service's answer, as ChatService reads it.
public class StrainChatResponse
{
    /// <summary>
    /// Names the conversation thread the reply belongs to.
    /// </summary>
    public string threadId { get; set; }
    public string responseText { get; set; }
    /// <summary>
    /// Starts as an empty list, so a reply without suggestions iterates safely unless the incoming
    /// data sets it to null explicitly.
    /// </summary>
    public List<SuggestionObject> suggestionObjects { get; set; } = new();
}

// A suggested strain: the strain's row, with the fields the assistant copies into StrainsModel.
public class SuggestionObject
{
    public string name { get; set; }
    /// <summary>
    /// name2 is the key that the local rating and saved-strain stores match strains by.
    /// </summary>
    public string name2 { get; set; }
    public string conditions { get; set; }
    public string symptoms { get; set; }
    public string effects { get; set; }
    public string flavors { get; set; }
    public string description1 { get; set; }
    /// <summary>
    /// description1 through description9 are separate text fields, not a collection.
    /// </summary>
    public string description2 { get; set; }
    public string description3 { get; set; }
    public string description4 { get; set; }
    public string description5 { get; set; }
    public string description6 { get; set; }
    public string description7 { get; set; }
    public string description8 { get; set; }
    public string description9 { get; set; }
    public string descriptionsource { get; set; }
    public string generalInfo { get; set; }
    public string image { get; set; }
    public string seedinfo { get; set; }
    public string straininfo { get; set; }
    /// <summary>
    /// Once copied into StrainsModel, a version of 5 makes Version5ImageRemover clear the image.
    /// </summary>
    public int version { get; set; }
}
