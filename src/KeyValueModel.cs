/*
 * Pairs an integer Id with a Name that defaults to an empty string.
 */
namespace ParkConfig
{
    /// <summary>
    /// 键值
    /// </summary>
    public class KeyValueModel
    {
        public int Id { get; set; } = 0;

        public string Name { get; set; } = "";
    }
}
