/*
 * Caches the player's point total from saved user data on first access and adds each award to both
 * the saved data and the cache.
 */
using Models;

public class PointsService
{
    private PointsService()
    {
        Points = PersistenceService.Instance.LoadUserData().Points;
    }

    private static PointsService _instance;

    public static PointsService Instance
    {
        get {
            if (_instance == null) {
                _instance = new PointsService();
            }
            return _instance;
        }
    }

    public int Points { get; private set; }

    public void AwardPoints(int points)
    {
        PersistenceService.Instance.UpdateUserData((ref UserData u) =>
        {
            u.Points += points;
            // The cache is set from the updated saved value inside the delegate, so it matches
            // what is about to be stored.
            Points = u.Points;
        });
    }
}
