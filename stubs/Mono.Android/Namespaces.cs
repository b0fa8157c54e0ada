// Stand-in for Mono.Android: namespaces the app's files import but whose types it never calls.
namespace Android.Util { internal static class Namespace { } }
namespace Android.Text.Method { internal static class Namespace { } }
namespace Android.Text.Util { internal static class Namespace { } }
namespace Android.Text.Style { internal static class Namespace { } }
namespace Android.Graphics.Drawables { internal static class Namespace { } }
