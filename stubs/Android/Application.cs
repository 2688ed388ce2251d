// Stands in for Android's android.app.Application: only the static application context.
using Android.Content;

namespace Android.App
{
    public class Application
    {
        private static readonly Context _context = new Context();

        public static Context Context
        {
            get { return _context; }
        }
    }
}
