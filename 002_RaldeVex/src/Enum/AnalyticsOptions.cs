/*
 * Holds the string keys and page names used to tag analytics events, each value spelling its own
 * field name.
 */
namespace elvotor.Enum;

public static class AnalyticsOptions
{
    /// <summary>
    /// Key under which a page or view name is recorded.
    /// </summary>
    public static string ViewName = "ViewName";

    /// <summary>
    /// Event names for picking an item from a strain, note, symptom, condition or flavour list.
    /// </summary>
    public static string StrainSelected = "StrainSelected";
    public static string StrainOfTheDaySelected = "StrainOfTheDaySelected";
    public static string NoteSelected = "NoteSelected";
    public static string SymptomSelected = "SymptomSelected";
    public static string ConditionSelected = "ConditionSelected";
    public static string FlavorSelected = "FlavorSelected";

    /// <summary>
    /// Event names for the general search bar and the condition and symptom search bars.
    /// </summary>
    public static string SearchBar = "SearchBar";
    public static string ConditionSearchBar = "ConditionSearchBar";
    public static string SymptomSearchBar = "SymptomSearchBar";

    /// <summary>
    /// Event names for using filters and cannabis uses, kept separate from the selection and search
    /// groups.
    /// </summary>
    public static string Filters = "Filters";

    public static string CannabisUses = "CannabisUses";

    /// <summary>
    /// Page and template names recorded as the value for ViewName.
    /// </summary>
    public static string HomePage = "HomePage";
    public static string DashboardPage = "DashboardPage";
    public static string StrainListPage = "StrainListPage";
    public static string MyStrainsPage = "MyStrainsPage";
    public static string QuickStrainAddPage = "QuickStrainAddPage";
    public static string MyNotesPage = "MyNotesPage";
    public static string QuickNoteAddPage = "QuickNoteAddPage";
    public static string SymptomListPage = "SymptomListPage";
    public static string SymptomTemplate = "SymptomTemplate";
    public static string ConditionListPage = "ConditionListPage";
    public static string FlavorListPage = "FlavorListPage";
    public static string FlavorStrainPage = "FlavorStrainPage";
    public static string ElvoTorAssistantPage = "ElvoTorAssistantPage";
    public static string ViewAllStrainsPage = "ViewAllStrainsPage";
    public static string ConditionTemplate = "ConditionTemplate";
    public static string ChartsPage = "ChartsPage";
    public static string HealthPage = "HealthPage";
    public static string PollQuestionPage = "PollQuestionPage";
}
