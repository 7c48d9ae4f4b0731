namespace elvotor.Model;

// The strain and the flavour last chosen, read by ParseDatabase's queries.
public static class suggestedoil
{
    public static string chosenstrain;
    public static string chosenflavor;
}
