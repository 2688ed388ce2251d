// Stands in for the Android.Views and Android.Widget namespaces, which callers import but do not use.
namespace Android.Views
{
    internal static class Placeholder
    {
    }
}

namespace Android.Widget
{
    internal static class Placeholder
    {
    }
}
