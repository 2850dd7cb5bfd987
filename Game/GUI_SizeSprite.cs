/*
 * On first- and second-generation iPads, halves the layout values of this object's components in
 * Awake, before Start. That covers exSprite and exSpriteFont offset and scale, exViewportPosition
 * x and y, and BoxCollider center and size on x and y. Any component that is absent is skipped. On
 * other devices the authored values are kept, and z is never changed.
 */
using UnityEngine;

public class GUI_SizeSprite : MonoBehaviour {

    private void Awake()
    {

        if (MainGameController.getDeviceType() == iPhoneGeneration.iPad1Gen || MainGameController.getDeviceType() == iPhoneGeneration.iPad2Gen)
        {
            exSprite exSprite = this.GetComponent<exSprite>();

            if (exSprite)
            {
                // Example: an offset of (40, 20) becomes (20, 10).
                exSprite.offset = new Vector2(exSprite.offset.x / 2f, exSprite.offset.y / 2f);
                exSprite.scale = new Vector2(exSprite.scale.x / 2f, exSprite.scale.y / 2f);

            }

            exSpriteFont exSpriteFont = this.GetComponent<exSpriteFont>();

            if (exSpriteFont)
            {
                exSpriteFont.offset = new Vector2(exSpriteFont.offset.x / 2f, exSpriteFont.offset.y / 2f);
                exSpriteFont.scale = new Vector2(exSpriteFont.scale.x / 2f, exSpriteFont.scale.y / 2f);
            }

            exViewportPosition exVP = this.GetComponent<exViewportPosition>();

            if (exVP)
            {
                exVP.x = exVP.x/2f;
                exVP.y = exVP.y/2f;
            }

            BoxCollider BoxCollider = this.GetComponent<BoxCollider>();
            
            if (BoxCollider)
            {
                // The collider is halved together with the sprite, so the touch area keeps
                // matching the drawn size.
                BoxCollider.center = new Vector3(BoxCollider.center.x / 2f, BoxCollider.center.y / 2f, BoxCollider.center.z);
                BoxCollider.size = new Vector3(BoxCollider.size.x / 2f, BoxCollider.size.y / 2f, BoxCollider.size.z);
            }
        }
    }
}
