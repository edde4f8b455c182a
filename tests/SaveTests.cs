/*
 * Tests loading and saving through the PlayerPrefs string under "STO", where a manager name is
 * followed by ">" and then name:value pairs separated by "|". Build starts each test from a reset
 * engine and wires three variables into one player manager inside a new savable. The first test
 * checks that a bad value is skipped while the other variables still load. The second checks that
 * awkward characters survive a save and load.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    Variable_Int level;
    Variable_Bool chest;
    Variable_String name;
    Manager_Savable savable;

    static T Variable<T>(string variableName) where T : Variables_Behaviour
    {
        var v = ScriptableObject.CreateInstance<T>();
        v.variableName = variableName;
        // Calls the deserialize hook by hand, because an instance made in code never goes through
        // Unity's asset load.
        v.OnAfterDeserialize();
        return v;
    }

    void Build()
    {
        EngineHost.Reset();
        // A random temp folder keeps each run's files apart.
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "save-tests-" + Path.GetRandomFileName());
        level = Variable<Variable_Int>("level");
        chest = Variable<Variable_Bool>("chest");
        name = Variable<Variable_String>("name");
        var info = ScriptableObject.CreateInstance<Manager_PlayerInfo>();
        info.managerName = "player";
        info.varToSave = new Variables_Behaviour[] { level, chest, name };
        savable = ScriptableObject.CreateInstance<Manager_Savable>();
        savable.listOfSavedManagers = new Manager_Behaviour[] { info };
    }

    [Fact]
    public void AnIntThatDoesNotParseLeavesItsVariableAndTheOthersLoad()
    {
        Build();
        level.RuntimeValue = 3;
        PlayerPrefs.SetString("STO", "player>level:x|chest:t|name:saved");
        PlayerPrefs.Save();

        savable.Load();

        Assert.Equal(3, level.runtimeValue);
        Assert.True(chest.runtimeValue);
        Assert.Equal("saved", name.runtimeValue);
    }

    [Fact]
    public void AStringHoldingBracesColonsAndArrowsSavesAndLoadsWhole()
    {
        Build();
        name.RuntimeValue = "{a}:b>c";
        savable.Save();
        name.RuntimeValue = "";

        savable.Load();

        Assert.Equal("{a}:b>c", name.runtimeValue);
    }
}
