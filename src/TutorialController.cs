using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Lean;
using Words.Commands;

/// <summary>
/// The in-game tutorial popup: four pages shown one after another. A page's Next button, or a tap
/// anywhere once IsReady, goes on; leaving the last page closes the tutorial through CloseTutorial.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public TutorialPageController Page1Controller;
    public TutorialPageController Page2Controller;
    public TutorialPageController Page3Controller;
    public TutorialPageController Page4Controller;

    public bool IsReady;

    private TutorialPageController[] _pages;
    private int _currentPage;

    void Awake()
    {
        _pages = new TutorialPageController[] { Page1Controller, Page2Controller, Page3Controller, Page4Controller };
        foreach (var page in _pages)
        {
            page.NextButton.onClick.AddListener(NextPage);
        }
    }

    void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    /// <summary>
    /// Slides in from where ShowTutorial placed it and opens the first page.
    /// </summary>
    public void Show()
    {
        transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutCirc);
        ShowPage(0);
    }

    /// <summary>
    /// Slides out to the left and removes the popup.
    /// </summary>
    public void Dismiss()
    {
        IsReady = false;
        transform.DOLocalMoveX(-1500, 0.5f).OnComplete(() => Destroy(gameObject));
    }

    public void NextPage()
    {
        if (_currentPage < _pages.Length - 1)
        {
            ShowPage(_currentPage + 1);
        }
        else
        {
            TrackEvent.Game.Completed_In_game_Tutorial();
            CommandCenter.Find<CloseTutorial>().Execute();
        }
    }

    void OnFingerTap(LeanFinger finger)
    {
        if (IsReady)
        {
            NextPage();
        }
    }

    void ShowPage(int index)
    {
        _currentPage = index;
        for (int i = 0; i < _pages.Length; i++)
        {
            _pages[i].gameObject.SetActive(i == index);
        }

        switch (index)
        {
            case 0: TrackEvent.Game.Entered_In_game_Tutorial_1(); break;
            case 1: TrackEvent.Game.Entered_In_game_Tutorial_2(); break;
            case 2: TrackEvent.Game.Entered_In_game_Tutorial_3(); break;
        }
    }
}
