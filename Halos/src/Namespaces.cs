// Namespaces that the sources import but that hold no type of their own.
namespace Halos.Controls { }
namespace Halos.Data.UVCameraSettings { }
namespace Halos.Database { }
namespace Halos.Device { }
namespace Halos.ExportingPrinting { }
namespace Halos.HalosProcessParameters { }
namespace Halos.myExtensions { }
namespace halos.myExtensions { }
namespace Halos.Procedure { }
namespace Halos.Threads { }
namespace IcTools.ImageProcessEngine { }
