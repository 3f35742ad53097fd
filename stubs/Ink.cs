// Empty stand-ins for the Windows ink components (Microsoft.Ink, MSINKAUTLib, InkMLConverters),
// which can't be had here: src/Form1.cs names these types and calls nothing on them.
namespace Microsoft.Ink { public class InkOverlay { } }
namespace MSINKAUTLib { public class InkDisp { } }
namespace InkMLConverters { public class InkML2ISF { } public class ISF2InkML { } }
