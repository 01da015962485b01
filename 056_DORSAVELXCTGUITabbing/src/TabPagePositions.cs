namespace DORSAVEL.XCT.GUI.Tabbing
{
  /// <summary>
  /// Tab positions of the configuration view pages that name theirs.
  /// </summary>
  public enum TabPagePositions
  {
    DistabEditor = 3
  }
}
