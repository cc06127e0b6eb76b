// Stands in for the Umeng game-analytics SDK's GA: takes the calls, records and sends nothing.
namespace Umeng
{
    public class GA : Analytics
    {
        public enum PaySource
        {
            平台渠道,
        }

        // The game names no member: its values arrive as numbers in the server's replies.
        public enum BonusSource
        {
        }

        public static void ProfileSignIn(string userId, string provider) { }

        public static void SetUserLevel(int level) { }

        public static void StartLevel(string level) { }

        public static void Pay(double cash, PaySource source, double coin) { }

        public static void Buy(string item, int amount, double price) { }

        public static void Use(string item, int amount, double price) { }

        public static void Bonus(double coin, BonusSource source) { }
    }
}
