/*
 * Drives the tutorial match step by step. Each sequence's overlay is waited for, then closed, and
 * the one free card is dropped on the highlighted cell. Once the tutorial is no longer active, the
 * rest of the match is played out and the test checks that the collection did not grow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

    public class TutorialTests : GameTest {

        static T Step<T>() where T : SequenceBase {
            // Single throws on zero or several instances, so each step's sequence must exist
            // exactly once at that moment.
            return Host.All<T>().Single();
        }

        /// <summary>The player drops the one card the step leaves free on the cell it points at.</summary>
        static void PlayTheFreeCard(int row, int column) {
            // Every card but one is blocked, so the first unblocked card is the only card that can
            // be played.
            CardUI card = GameManager.instance.userPlayer.GetComponentsInChildren<CardUI>().First(c => !c.blocked);
            Host.Call(() => card.DropOnCell(row, column));
        }

        [Fact]
        public void TheTutorialTeachesStepByStepAndThenPlaysOnToTheEnd() {
            RegisterGuest("Tester");
            int collection = User.collection.Count;
            Host.Call(() => Live<Home>().LoadTutorial());
            RunUntilScene("Tutorial");
            TutorialGameManager game = (TutorialGameManager)GameManager.instance;

            Assert.True(Step<WelcomeSequence>().welcomeOverlay.activeSelf);
            Host.Call(() => Step<WelcomeSequence>().ClosedOverlay());
            // After the welcome overlay closes, the hand holds four cards.
            Assert.Equal(4, game.userPlayer.GetComponentsInChildren<CardUI>().Length);
            RunUntil(() => Step<HandSequence>().handOverlayObject.activeSelf);
            Host.Call(() => Step<HandSequence>().ClosedOverlay());
            RunUntil(() => Step<DrawSequence>().drawOverlayObject.activeSelf);
            Host.Call(() => Step<DrawSequence>().ClosedOverlay());

            // Only the card the hint points at can be played, on the highlighted cell.
            RunUntil(() => game.isDragDropSequence);
            Assert.True(game.board.getCell(1, 1).selectedHighlight.activeSelf);
            Assert.Single(game.userPlayer.GetComponentsInChildren<CardUI>(), c => !c.blocked);
            PlayTheFreeCard(1, 1);
            Assert.NotNull(game.board.getCell(1, 1).getPlayerToken());
            RunUntil(() => Step<DragDropSequence>().protectedOverlayObject.activeSelf);
            Host.Call(() => Step<DragDropSequence>().ClosedOverlay());

            RunUntil(() => game.board.getCell(0, 2).selectedHighlight.activeSelf);
            // The board holds two tokens before the second card is played.
            Assert.Equal(2, game.board.GetComponentsInChildren<PlayerToken>().Length);
            PlayTheFreeCard(0, 2);
            RunUntil(() => Step<FlipSequence>().drawOverlayObject.activeSelf);
            Host.Call(() => Step<FlipSequence>().ClosedOverlay());
            // Four tokens mark the end of the scripted turns, and the tutorial is then inactive.
            RunUntil(() => game.board.GetComponentsInChildren<PlayerToken>().Length == 4);
            Assert.False(User.IsTutorialActive());

            PlayMatch();
            // When the match is played to the end the board holds 16 tokens.
            Assert.Equal(16, game.board.GetComponentsInChildren<PlayerToken>().Length);
            Host.Call(() => Live<FinalScreenCongratulations>().GoHome());
            RunUntilScene("Home");
            // The tutorial leaves the collection size unchanged.
            Assert.Equal(collection, User.collection.Count);
        }
    }
}
