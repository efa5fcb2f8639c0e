namespace MimeFen.Klaslar
{
    /// <summary>
    /// One row of the daily sales: the kind sold (e.g. "10 TL") and how many were sold.
    /// </summary>
    public class GunlukSatis
    {
        public string Cinsi { get; set; }

        public int Satilan { get; set; }
    }
}
