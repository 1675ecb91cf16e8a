// Stand-ins for the Prime31 plugins: PlayGameServices (Google Play Games sign-in: signing in
// always succeeds and raises signedInEvent, signing out raises signedOutEvent; achievements and best scores are kept and printed) and
// GoogleIAB (Google Play billing: it answers unpaid, so every purchase fails, unless a test sets
// paid; an inventory query finds only the products a test gives).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public static class PlayGameServices
    {
        static bool signedIn;
        public static List<string> achievements = new List<string>();
        public static Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static event Action signedInEvent;
        public static event Action signedOutEvent;

        public static void authenticate()
        {
            signedIn = true;
            Engine.Print("[play games] signed in");
            signedInEvent?.Invoke();
        }

        public static bool isSignedIn() => signedIn;

        public static void signOut()
        {
            signedIn = false;
            Engine.Print("[play games] signed out");
            signedOutEvent?.Invoke();
        }

        public static void showAchievements() => Engine.Print("[play games] achievements: " + string.Join(", ", achievements));

        public static void showLeaderboard(string leaderboardId)
        {
            Engine.Print("[play games] leaderboard " + leaderboardId + ": best " + bestScores.GetValueOrDefault(leaderboardId));
        }

        public static void submitScore(string leaderboardId, long score, string scoreTag)
        {
            if (signedIn)
            {
                bestScores[leaderboardId] = Math.Max(score, bestScores.GetValueOrDefault(leaderboardId));
            }
            Engine.Print("[play games] score " + score + (signedIn ? " submitted to " + leaderboardId : " not submitted: signed out"));
        }

        public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
        {
            if (signedIn && !achievements.Contains(achievementId))
            {
                achievements.Add(achievementId);
                Engine.Print("[play games] achievement unlocked: " + achievementId);
            }
        }
    }

    public static class GoogleIAB
    {
        public static bool paid;
        public static Dictionary<string, string> products = new Dictionary<string, string>();

        /// <summary>The products found, each SKU with its price.</summary>
        public static event Action<Dictionary<string, string>> queryInventorySucceededEvent;
        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        public static void queryInventory(string[] skus)
        {
            queryInventorySucceededEvent?.Invoke(products.Where(p => skus.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value));
        }

        public static void purchaseProduct(string sku)
        {
            Engine.Print("[billing] purchase " + sku + (paid ? ": paid" : ": declined"));
            if (paid)
            {
                purchaseSucceededEvent?.Invoke(sku);
            }
            else
            {
                purchaseFailedEvent?.Invoke("Payment declined");
            }
        }
    }
}
