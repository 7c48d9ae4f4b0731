namespace elvotor
{
    // The strain details' table (a platform renderer only changed its looks).
    public class CustomTableView : TableView
    {
    }
}
