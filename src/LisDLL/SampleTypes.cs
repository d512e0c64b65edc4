/*
 * Sample kinds; 其他 is zero, so it is the default value.
 */
namespace LisDLL
{
    /// <summary>
    /// 样本类型
    /// </summary>
    public enum SampleTypes
    {
        血清 = 1,
        尿液 = 2,
        其他 = 0,
        全血 = 3,
        体液 = 4,
        胸水 = 5,
        腹水 = 6,
    }
}
