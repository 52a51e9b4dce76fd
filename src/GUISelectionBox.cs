/*
 * Draws a drag rectangle while the left mouse button is held and, on release, passes its start and
 * end corners to GameManager.BoxSelect. Each mouse position is first mapped by
 * TranslateClickPosition into centre-relative coordinates, which then drive the box's
 * anchoredPosition and size every frame.
 */
using UnityEngine;

public class GUISelectionBox : MonoBehaviour
{

    public GameManager gameManager;
    public RectTransform selectionBox;
    private Vector2 initialClickPosition = Vector2.zero;
    private Vector2 finalClickPosition = Vector2.zero;

    void Awake()
    {
        // Hidden until the first press; FindObjectOfType replaces any GameManager assigned in the
        // Inspector.
        selectionBox.gameObject.SetActive(false);
        gameManager = FindObjectOfType<GameManager>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            selectionBox.gameObject.SetActive(true);
            // Since coordinates are being set to center, translate to center coordinates for initial click position
            initialClickPosition = TranslateClickPosition(Input.mousePosition);
        }

        
        // Also true on the press frame. The center is computed from the signed size before width
        // and height are made positive; for example, start (100,50) and cursor (40,80) give size
        // (-60,30), center (70,65), width 60 and height 30.
        if (Input.GetMouseButton(0))
        {            
            Vector2 currentMousePosition = TranslateClickPosition(Input.mousePosition);

            // Remembered so the release frame can hand the last dragged corner to BoxSelect.
            finalClickPosition = currentMousePosition;

            Vector2 currentSize = currentMousePosition - initialClickPosition;
            float width = currentSize.x;
            float height = currentSize.y;

            Vector2 center = new Vector2();
            center.x = initialClickPosition.x + (width / 2);
            center.y = initialClickPosition.y + (height / 2);

            if (currentSize.x < 0) {
                width = -width;
            }
            if (currentSize.y < 0) {
                height = -height;
            }

            selectionBox.anchoredPosition = center;
            selectionBox.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            selectionBox.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Corners arrive in drag order; BoxSelect sorts them into minimum and maximum itself.
            gameManager.BoxSelect(initialClickPosition, finalClickPosition);

            initialClickPosition = Vector2.zero;
            selectionBox.anchoredPosition = Vector2.zero;
            selectionBox.sizeDelta = Vector2.zero;
            selectionBox.gameObject.SetActive(false);
        }
    }

    /**
     * Translates global screen coordinates to coordinates relative to the center
     * of the screen, corrected for different aspect ratios
     */
    private Vector2 TranslateClickPosition(Vector2 mousePosition)
    {
        // A click at the exact screen centre maps to (0,0), and at the right edge x becomes 1024;
        // y is further divided by the aspect over 1.3333334.
        float newX = 2048 * ((mousePosition.x / Screen.width) - 0.5f);
        float newY = 1536 * ((mousePosition.y / Screen.height) - 0.5f) / (Camera.main.aspect / 1.3333334f);
        return new Vector2(newX, newY);
    }
}
