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

    public void ClearSelectedCell() {
        if (selectedCell != null) {
            selectedCell.SetUnselected();
            selectedCell = null;
        }
    }
}
