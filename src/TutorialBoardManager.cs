/// <summary>
/// The tutorial's board: it also highlights the cell where the player is told to play.
/// </summary>
public class TutorialBoardManager : BoardManager {
    Cell selectedCell;

    public void SetSelectedCell(Cell cell) {
        ClearSelectedCell();
        selectedCell = cell;
        cell.SetSelected();
    }

    /// <summary>
    /// While a step highlights its cell, the card is dropped only there.
    /// </summary>
    public override bool Accepts(Cell cell) {
        return selectedCell == null || !selectedCell.selectedHighlight.activeSelf || cell == selectedCell;
    }

    public void ClearSelectedCell() {
        if (selectedCell != null) {
            selectedCell.SetUnselected();
            selectedCell = null;
        }
    }
}
