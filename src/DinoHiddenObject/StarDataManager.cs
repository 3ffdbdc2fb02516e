namespace Zensator.DinoHiddenObject
{
    using System.Collections.Generic;

    /// <summary>
    /// The best stars won on each stage and level.
    /// </summary>
    public class StarDataManager
    {
        public static StarDataManager Instance { get; } = new StarDataManager();

        private readonly Dictionary<(int, int, int), int> _bestStars = new Dictionary<(int, int, int), int>();

        /// <summary>
        /// Keeps the stars when they beat the best so far, and says whether they did.
        /// </summary>
        public bool CheckNewRecord(int user, int stage, int level, int stars)
        {
            int best;
            if (_bestStars.TryGetValue((user, stage, level), out best) && best >= stars)
                return false;

            _bestStars[(user, stage, level)] = stars;
            return true;
        }
    }
}
