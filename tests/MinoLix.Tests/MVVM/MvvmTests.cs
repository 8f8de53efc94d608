using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.Extensions;

namespace MinoLix.Tests.MVVM;

public class MvvmTests
{
    private enum TestSettingType { AccessToken = 1, WindowStart = 2, WindowEnd = 3 }

    private sealed class TestSetting : ISetting<TestSettingType>
    {
        public TestSettingType Type { get; set; }
        public string Value { get; set; } = "";
    }

    [Fact]
    public void GetSettingValue_ReadsTypedValuesByTypeAndFallsBackWhenMissing()
    {
        // As the settings manager reads them: one list, each value picked by type.
        var settings = new List<ISetting<TestSettingType>>
        {
            new TestSetting { Type = TestSettingType.AccessToken, Value = "token" },
            new TestSetting { Type = TestSettingType.WindowStart, Value = "02:30" },
            new TestSetting { Type = TestSettingType.AccessToken, Value = "second" },
        };

        // The list holds two AccessToken entries, and the first one wins, so "second" must never
        // come back.
        Assert.Equal("token", settings.GetSettingValue<TestSettingType, string?>(TestSettingType.AccessToken));
        Assert.Equal(new TimeOnly(2, 30), settings.GetSettingValue<TestSettingType, TimeOnly?>(TestSettingType.WindowStart));
        // A type with no entry gives null for a nullable target.
        Assert.Null(settings.GetSettingValue<TestSettingType, TimeOnly?>(TestSettingType.WindowEnd));
        // This overload returns the given fallback when no entry of that type exists.
        Assert.Equal(new TimeOnly(4, 0), settings.GetSettingValue(TestSettingType.WindowEnd, new TimeOnly(4, 0)));
    }

    [Fact]
    public void VatCollectabilityDisplayNames_ComeFromTheResource()
    {
        // GetName looks the text up in the attribute's resource type when one is set, so these
        // expectations follow that resource.
        static string? Name(VatCollectabilityType value) =>
            typeof(VatCollectabilityType).GetField(value.ToString())!.GetCustomAttribute<DisplayAttribute>()!.GetName();

        Assert.Equal("Immediate", Name(VatCollectabilityType.Immediate));
        Assert.Equal("Deferred", Name(VatCollectabilityType.Deferred));
        Assert.Equal("Split payment", Name(VatCollectabilityType.SplitPayment));
    }
}
