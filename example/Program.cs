// The example: plays every job of the game in one run through the stand-in's frame loop.
// Arguments: the bet, then the wins of the free spins, used in turn.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] _Args)
    {
        // Without arguments the bet is 10 and the spin wins are 50, 0 and 120; int.Parse throws on
        // an argument that is not a number.
        int Bet = _Args.Length > 0 ? int.Parse(_Args[0]) : 10;
        int[] Wins = _Args.Length > 1 ? _Args.Skip(1).Select(int.Parse).ToArray() : new[] { 50, 0, 120 };
        // Seeds the Random that DealCard draws from, so each run deals the same cards.
        UnityEngine.Random.InitState(7);
        CScene Scene = CScene.Load(Bet, true);
        // Six frames, so every behaviour's Start has run before the game is driven.
        Scene.Run(0.1f);

        Scene.SlotMachine.StartBonusGame();
        Scene.Run(2.5f);
        CBonusGame Bonus = Scene.BonusGame;
        Console.WriteLine("free games start: symbol " + Scene.SlotMachine.GetBonusIconType()
            + ", pays for 5..2: " + string.Join(" ", Bonus.PayDataValueTexts.Select(Text => Text.gameObject.activeSelf ? Text.text : "-"))
            + ", label " + (Bonus.PayLabel_x3.activeSelf ? "x3" : "") + (Bonus.PayLabel_x4.activeSelf ? "x4" : ""));
        Scene.Run(3.5f);
        int Spin = 0;
        // At most SpinCount - 1 spins are played, so the bonus is still in progress for the
        // restore below. With the default wins and the 10 spins the tests expect, Math.Min(3, 9)
        // plays three spins and leaves seven.
        for (; Spin < Math.Min(Wins.Length, Bonus.SpinCount - 1); Spin++)
        {
            PlaySpin(Scene, Wins[Spin]);
        }

        // A second Load drops the first scene's objects but keeps PlayerPrefs, so the new slot
        // machine's Start finds the saved spins and restores them.
        Scene = CScene.Load(Bet, true);
        Scene.Run(0.1f);
        Bonus = Scene.BonusGame;
        Console.WriteLine("restore: reel " + Bonus.SelectedIcon.GetComponent<SpriteRenderer>().sprite.name + ", HUD " + Bonus.IconImage.sprite.name
            + ", spins " + Bonus.SpinCountText.text + ", win " + Bonus.WinText.text
            + ", music " + Bonus.BonusBackgroundGroup.GetComponent<AudioSource>().isPlaying);

        // With spins left, this adds another SpinCount instead of starting afresh.
        Scene.SlotMachine.StartBonusGame();
        Scene.Run(6.0f);
        Console.WriteLine("more free games: spins " + Bonus.SpinCountText.text);
        while (Scene.SlotMachine.GetBonusSpinCount() > 0)
        {
            // Spin carries on from the first loop and wraps over the wins: after three spins with
            // three wins, the fourth spin uses Wins[0] again.
            PlaySpin(Scene, Wins[Spin++ % Wins.Length]);
        }
        // Leaves time for the finish panel and the fades back to the base UI.
        Scene.Run(10.0f);
        Console.WriteLine("finish: feature win " + Bonus.FeatureWinValueText.text
            + ", base UI " + Bonus.BaseUIGroup.GetComponent<Animator>().State
            + ", tournament UI " + Scene.TournamentGame.UIGroup.GetComponent<Animator>().State
            + ", bonus UI active " + Bonus.BonusUIGroup.activeSelf);

        CRiskGame Risk = Scene.RiskGame;
        int Sum = Scene.SlotMachine.GetWinSum();
        // The whole free-game win is the risk stake.
        Risk.StartGame(Sum);
        Scene.Run(1.0f);
        // Card 0 is clicked while its collider is still on, since no card has been selected yet.
        CScene.Click(Risk.PlayerCards[0]);
        Scene.Run(1.0f);
        Console.WriteLine("risk: dealer " + Risk.DealerCard.GetCardType() + ", picked " + Risk.PlayerCards[0].GetCardType()
            + ", sum " + Sum + " -> " + Risk.SumText.text + ", cards open " + Risk.PlayerCards.All(Card => Card.IsOpen()));

        string Dots = Scene.DotsText.text;
        // Runs 120 single frames, about two seconds, and prints only changes of the dots text.
        for (int Frame = 0; Frame < 120; Frame++)
        {
            Scene.Run(1.0f / 60.0f);
            if (Scene.DotsText.text != Dots)
            {
                Dots = Scene.DotsText.text;
                Console.WriteLine("dots: " + Dots);
            }
        }
    }

    private static void PlaySpin(CScene _Scene, int _Win)
    {
        // Each spin goes straight to the slot machine with its win; no reels turn.
        _Scene.SlotMachine.OnBonusSpinEnded(_Win);
        Console.WriteLine("spin won " + _Win + ": spins " + _Scene.BonusGame.SpinCountText.text + ", win " + _Scene.BonusGame.WinText.text);
    }
}
