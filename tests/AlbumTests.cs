using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests {

    public class AlbumTests : GameTest {

        [Fact]
        public void TheLineUpIsChangedInTheAlbumAndKeptOnTheServer() {
            RegisterGuest("Tester");
            Host.Call(() => Live<Home>().LoadSelection());
            RunUntilScene("Selection");
            albumController album = Live<albumController>();
            Host.Run(0.5f);
            Assert.Equal("16/16", album.vacancyText.text);
            CardUI[] albumCards = album.albumPanel.GetComponentsInChildren<CardUI>();
            Assert.Equal(4, albumCards.Length);

            LineUpCardUI slot = album.lineUpCards[0];
            CardData removed = slot.data;
            Host.Call(() => { slot.PointerDown(); slot.PointerUp(); });
            Host.Run(0.2f);
            Assert.Equal("15/16", album.vacancyText.text);
            Assert.False(User.lineUpCards.ContainsKey(removed.Id));

            // A line-up short of sixteen cards cannot be kept.
            Host.Call(() => album.GoMainMenu());
            Assert.Equal("Your line-up must have 16 cards.", Live<UIOverlayPRINOTRA>().message.text);
            Host.Call(() => Live<UIOverlayPRINOTRA>().Close());

            CardUI tapped = album.albumPanel.GetComponentsInChildren<CardUI>().First(c => c.getCardData() != removed);
            CardData added = tapped.getCardData();
            Host.Call(() => tapped.PointerUp());
            Assert.Equal("16/16", album.vacancyText.text);
            Host.Call(() => album.GoMainMenu());
            RunUntilScene("Home");

            Relaunch("Home");
            Assert.True(User.lineUpCards.ContainsKey(added.Id));
            Assert.False(User.lineUpCards.ContainsKey(removed.Id));
        }
    }
}
