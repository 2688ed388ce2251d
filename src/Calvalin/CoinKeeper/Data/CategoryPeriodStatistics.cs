namespace Calvalin.CoinKeeper.Data
{
    public class CategoryPeriodStatistics
    {
        public string CategoryUid { get; set; }

        public string CategoryName { get; set; }

        public decimal Amount { get; set; }

        /// <summary>
        /// Share of the group total, from 0 to 1.
        /// </summary>
        public float Percent { get; set; }
    }
}
