// Stands in for the licensing library, which can't be had: it answers as an unlicensed cloud demo,
// so the demo cap on collected punches (VerifyNewMovsDevice) stays in force. No setting changes it.
namespace time.track
{
    static class Licence
    {
        public static bool CloudDemo => true;
        public static int CloudDemoMovsLimit => 100;
    }
}
