/*
 * Places an object against a screen edge once when play starts, using the camera tagged UICamera,
 * then removes the component; in the editor Awake does nothing. locked selects Anchor, where
 * offset is a world distance in from the left or right edge; otherwise RelativeAnchor runs, where
 * offset is a percentage of the screen size. Left and right change only x; in RelativeAnchor, top
 * and bottom change only y.
 */
using UnityEngine;

/// <summary>
    /// Anchors an object to a side of the screen, useful for UI elements, auto-destroys on Awake().
    /// </summary>
    [ExecuteInEditMode]
    public class UIAnchor : MonoBehaviour
    {
        public AnchorSide anchorSide;
        public bool locked;
        public float offset;

        #region MonoBehaviour

        void Awake()
        {
            if (Application.isPlaying)
            {
                if (locked)
                {
                    Anchor();
                }
                else
                { 
                    RelativeAnchor();
                }
                // Only the component is destroyed, so the placement happens once and later
                // screen-size changes aren't followed.
                Destroy(this);
            }
        }

        #endregion

        #region Non-Public

        /// <summary>
        /// Sets the position of the object to screen anchor with the specified offset
        /// </summary>
        protected void Anchor()
        {
            Camera uiCamera = GameObject.FindWithTag("UICamera").camera;

            Vector3 position = Vector3.zero;

            if (anchorSide == AnchorSide.ScreenLeft)
            {
                // Half the visible width of an orthographic camera is orthographicSize * aspect,
                // so the left edge is camera x minus that. For example, size 5, aspect 1.5 and
                // offset 1 give camera x - 6.5.
                position = new Vector3(uiCamera.transform.position.x + (uiCamera.orthographicSize * uiCamera.aspect) * -1 + offset,
                                       transform.position.y,
                                       transform.position.z);
            }
            else if (anchorSide == AnchorSide.ScreenRight)
            {
                // Mirrors the left case: the camera x plus the half-width, with offset pulling
                // inward.
                position = new Vector3(uiCamera.transform.position.x + (uiCamera.orthographicSize * uiCamera.aspect) * 1 + offset * -1,
                                       transform.position.y,
                                       transform.position.z);
            }
            else if (anchorSide == AnchorSide.ScreenTop)
            {
            }
            else if (anchorSide == AnchorSide.ScreenBottom)
            {
            }

            if (transform.position != position)
            {
                transform.position = position;
            }
        }

        protected void RelativeAnchor()
        {
            Camera uiCamera = GameObject.FindWithTag("UICamera").camera;

            // offset is a percentage, so 10 becomes 0.1 and ScreenLeft lands a tenth of the width
            // in, 96 pixels on a 960-pixel-wide screen.
            float off = offset * 0.01f;
            Vector3 position = Vector3.zero;

            if (anchorSide == AnchorSide.ScreenLeft)
            {
                // Only x of the converted point is used; y and z come from the current transform.
                position = new Vector3(uiCamera.ScreenToWorldPoint(new Vector3(off * Screen.width, 0f, 0f)).x,
                                       transform.position.y,
                                       transform.position.z);
            }
            else if (anchorSide == AnchorSide.ScreenRight)
            {
                Vector3 pos = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width - (off * Screen.width), 0f, 0f));

                position = new Vector3(pos.x,
                                       transform.position.y,
                                       transform.position.z);
            }
            else if (anchorSide == AnchorSide.ScreenTop)
            {
                // Screen y grows upward, so the top is Screen.height minus the inset.
                Vector3 pos = uiCamera.ScreenToWorldPoint(new Vector3(0f, Screen.height - (off * Screen.height), 0f));

                position = new Vector3(transform.position.x,
                                       pos.y,
                                       transform.position.z);
            }
            else if (anchorSide == AnchorSide.ScreenBottom)
            {
                Vector3 pos = uiCamera.ScreenToWorldPoint(new Vector3(0f, off * Screen.height, 0f));

                position = new Vector3(transform.position.x,
                                       pos.y,
                                       transform.position.z);
            }

            if (transform.position != position)
            {
                transform.position = position;
            }
        }

        #endregion
    }
