/*
 * Extension setters for an Image's sprite and colour that skip the assignment when the image is
 * null and return the same image, so the calls can be chained.
 */
using SausageRun.Data;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.UI
{
    public static class OfferButtonExtensions 
    {
        public static Image SetSprite(this Image image, Sprite value)
        {
            // Unity's overloaded equality also treats a destroyed Image as null here.
            if(image != null)
            {
                image.sprite = value;
            }

            return image;
        }

        public static Image SetColor(this Image image, Color value)
        {
            if (image != null)
            {
                image.color = value;
            }

            return image;
        }
    }
}
