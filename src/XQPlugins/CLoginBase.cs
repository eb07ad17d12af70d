using UnityEngine;

namespace XQPlugins
{
    /// <summary>
    /// 该模式用来标记转换到分享页面时的分享图片及分享文案.
    /// 主场景: Main.
    /// 特效结束后唯一的单词升级的: LevelUp.
    /// 特效结束后有两个以上或者后面还有剩余容器的Hard.
    /// </summary>
    public enum SocialMode
    {
        Main,
        LevelUp,
        Hard
    }
    /// <summary>
    /// 社交账户类型
    /// QQ、微信、新浪微博、Facebook、Twitter
    /// </summary>
    public enum SocialType
    {
        /// <summary>
        /// Type_NULL is 0, so an unassigned SocialType reads as Type_NULL.
        /// </summary>
        Type_NULL,
        Type_QQ,
        Type_WeChat,
        Type_Sina,
        Type_Facebook,
        Type_Twitter
    }


    /// <summary>
    /// 整理三个得分类别
    /// </summary>
    public enum GameCenterScore
    {
        /// <summary>
        /// Level is 0, the default for an unset GameCenterScore.
        /// </summary>
        Level,
        Star, 
        Time
    }

}
