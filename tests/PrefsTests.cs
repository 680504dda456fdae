/*
 * Checks that Prefs stores a record under a string key and loads an equal copy, that loading a key
 * never saved gives null, and what message Property.checkNull throws for a null value.
 */
using Xunit;

public class PrefsTests
{
  public class Record
  {
    public string name;
    public int count;
  }

  [Fact]
  public void SaveThenLoadGivesAnEqualObject()
  {
    Prefs.Save("record", new Record { name = "goblin", count = 3 });

    Record r = Prefs.Load<Record>("record");

    Assert.Equal("goblin", r.name);
    Assert.Equal(3, r.count);
    // Saving again under the same key replaces the earlier record, and only the name is checked,
    // so the load must keep its accented characters.
    Prefs.Save("record", new Record { name = "Gobelin à la hache" });
    Assert.Equal("Gobelin à la hache", Prefs.Load<Record>("record").name);
  }

  [Fact]
  public void LoadOfAKeyNeverSavedGivesDefault()
  {
    Assert.Null(Prefs.Load<Record>("never saved"));
  }

  [Fact]
  public void CheckNullNamesTheMissingPropertyOrItsType()
  {
    Assert.Equal("Missing property \"axe\"", Assert.Throws<System.Exception>(() => Property.checkNull<Record>(null, "axe")).Message);
    Assert.Equal("Missing property \"Record\"", Assert.Throws<System.Exception>(() => Property.checkNull<Record>(null)).Message);
    Property.checkNull(new Record());
  }
}
