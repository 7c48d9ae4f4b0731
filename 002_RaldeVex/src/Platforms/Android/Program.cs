namespace RaldeVex
{
    // The app's short entry on the stand-in Android device (filled in by the start work).
    public static class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
