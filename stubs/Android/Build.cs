// Stands in for Android's android.os.Build: the platform version of a current phone.
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Gingerbread = 9,
        IceCreamSandwichMr1 = 15,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                get { return BuildVersionCodes.P; }
            }
        }
    }
}
