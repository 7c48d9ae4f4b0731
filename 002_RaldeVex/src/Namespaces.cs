// Namespaces that using lines of the first commit name and that hold no type.
namespace elvotor.CustomControl { }
namespace elvotor.ViewModels { }
namespace RaldeVex.Services.Firebase.Cloud { }
namespace RaldeVex.Views.Shared { }
namespace RaldeVex.Models.StorageModel { }
namespace RaldeVex.Services.Locale { }
namespace RaldeVex.Helpers.Extension { }
namespace RaldeVex.Shared.ARModel { }
