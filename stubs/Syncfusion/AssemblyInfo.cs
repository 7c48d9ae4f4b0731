// Stands in for the Syncfusion packages' InternalsVisibleTo: the chat control reaches the list view's internals, as with the real packages.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Syncfusion.Maui.Chat")]
