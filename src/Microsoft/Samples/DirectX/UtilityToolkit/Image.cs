/*
 * A display-only control that draws one sprite element over its bounding box. Each render hands
 * the element and the box to the parent dialog to draw.
 */
using System.Drawing;
using Microsoft.Samples.DirectX.UtilityToolkit;
using System.Runtime.CompilerServices;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
    public class Image : Control
    {
        public const int Normal = 0;

        private Element _element;
        private uint textureNo;

        //---------------------------------------------------------------
        // Constructor and Destructor

        public Image(Dialog parent) : base(parent)
        {
            controlType = ControlType.Image;
            parentDialog = parent;
            // Disabled from the start, since the image takes no input.
            this.IsEnabled = false;
        }

        public override void Render(Microsoft.DirectX.Direct3D.Device device, float elapsedTime)
        {
            parentDialog.DrawSprite(_element, boundingBox);
        }
    }
}
