/// <summary>
/// Holds male and female counts; each ratio is its count over the sum, NaN when both are zero.
/// </summary>
public struct Population {

  public int male;
  public int female;

  public int total {
    get {
      return male + female;
    }
  }

  public float ratioMale {
    get {
      return (float)(total - female) / (float)total;
    }
  }

  public float ratioFemale {
    get {
      return (float)(total - male) / (float)total;
    }
  }
}
