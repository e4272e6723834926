/// <summary>Hero list sorts, in the order of HeroSelectWnd's sort delegates and tip strings.</summary>
public enum SortByDefine : byte
{
    LevelUp,
    RankUp,
    TheNewst,
    Life,
    Attack,
    Defence,
    Attrib,
    LevelDown,
    RankDown,
    PicID,
    LikePoint,
}
