/*
 * Social platform that inherits every default member unchanged.
 */
namespace Talvovik.Social
{
    public class SocialPlatform : BaseSocialPlatform
    {
    }

}
