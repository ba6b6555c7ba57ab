using UnityEngine;

[ExecuteInEditMode]
public class TextMeshWrapper : MonoBehaviour {
    CCText textMesh;
    public int lineLength = 15;

    void OnEnable() {
        WrapText();
    }

    void Start() {
        WrapText();
    }

    public void WrapText() {
        textMesh = gameObject.GetComponent<CCText>();

        // This is a hack to get rid of new lines that might have been created in the editor.
        for (int i = 1000; textMesh.Text.IndexOf("\n") != -1 && i > 0; i--) {
            textMesh.Text = textMesh.Text.Remove(textMesh.Text.IndexOf("\n"), 1);
        }

        int currLineLength = lineLength;

        while (currLineLength < textMesh.Text.Length) {
            // Only the lineLength characters up to the limit are searched, so the space kept after
            // the last break is not found again. When none of them is a space, no break is made
            // and the limit moves on by lineLength.
            int spaceIndex = textMesh.Text.LastIndexOf(" ", currLineLength, lineLength);
            if (spaceIndex >= 0) {
                // The space is kept after the break, so stripping newlines restores the text and
                // rewrapping never stacks breaks. With lineLength 15, "the quick brown fox jumps"
                // becomes "the quick brown\n fox jumps".
                textMesh.Text = textMesh.Text.Substring(0, spaceIndex) + "\n" + textMesh.Text.Substring(spaceIndex, textMesh.Text.Length - spaceIndex);
                currLineLength = spaceIndex + 1;
            }

            currLineLength += lineLength;
        }
    }
}
