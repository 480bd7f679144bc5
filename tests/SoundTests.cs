/*
 * Tests for AudioManager, which registers clips by name and type, plays them, reports their
 * length, stops them by name, by type or all at once, fades them out, frees their slots, and is
 * reachable through GC.C_AudioManager. Each test gets a new manager from the constructor, after
 * one blank clip has been copied under every name the tests load. Sources() lists the AudioSource
 * components, and the array comparisons assume they come in registration order.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using SoundType = AudioManager.enumSoundType;

public class SoundTests
{
    readonly AudioManager gcSound;

    public SoundTests()
    {
        Application.Quit();
        // The one blank clip shipped as test data, under the names the tests play.
        string strAudio = Path.Combine(AppContext.BaseDirectory, "Resources", "Audio");
        // The copies overwrite existing files, so building the class again for each test does not
        // fail on files left from earlier.
        foreach (string strName in new[] { "bgm", "se", "keep" })
            File.Copy(Path.Combine(strAudio, "blank.wav"), Path.Combine(strAudio, strName + ".wav"), true);
        gcSound = new GameObject("Sound").AddComponent<AudioManager>();
    }

    AudioSource[] Sources() { return gcSound.gameObject.GetComponents<AudioSource>(); }

    [Fact]
    public void SetPlayAndLength_ASecondSetOfTheSameNameChangesNothing()
    {
        Assert.Same(gcSound, GC.C_AudioManager);
        gcSound._SetData("bgm", SoundType.BGM);
        // Registering bgm a second time with a different type, loop flag and volume adds no source
        // and leaves the volume at 1 and playback off.
        gcSound._SetData("bgm", SoundType.SE, false, 0.3f);
        AudioSource src = Assert.Single(Sources());
        Assert.Equal(1f, src.volume);
        Assert.False(src.isPlaying);

        gcSound._Play("bgm");
        Assert.True(src.isPlaying);
        // The blank clip measures 0.5 seconds, and an empty or unknown name gives 0.
        Assert.Equal(0.5f, gcSound._ReturnSoundLength("bgm"));
        Assert.Equal(0f, gcSound._ReturnSoundLength(""));
        Assert.Equal(0f, gcSound._ReturnSoundLength("none"));
    }

    [Fact]
    public void Stop_ByName_ByType_AllWithAndWithoutForce()
    {
        gcSound._SetData("bgm", SoundType.BGM);
        gcSound._SetData("se", SoundType.SE);
        // The third argument, true, lets keep survive a stop that is not forced.
        gcSound._SetData("keep", SoundType.SE, true);
        string[] strArr = { "bgm", "se", "keep" };
        Action PlayAll = () => { foreach (string strName in strArr) gcSound._Play(strName); };
        Func<bool[]> Playing = () => Sources().Select(s => s.isPlaying).ToArray();

        PlayAll();
        gcSound._Stop("bgm");
        Assert.Equal(new[] { false, true, true }, Playing());

        PlayAll();
        // Stopping by type SE also stops keep.
        gcSound._Stop(SoundType.SE);
        Assert.Equal(new[] { true, false, false }, Playing());

        PlayAll();
        // A stop with false spares keep, and a stop with true stops it too.
        gcSound._Stop(false);
        Assert.Equal(new[] { false, false, true }, Playing());
        gcSound._Stop(true);
        Assert.Equal(new[] { false, false, false }, Playing());
    }

    [Fact]
    public void StopEffect_FadesStopsAndRestores_AStopOrAnotherFadeCancelsIt()
    {
        gcSound._SetData("bgm", SoundType.BGM, false, 0.8f);
        gcSound._SetData("se", SoundType.SE);
        AudioSource src = Sources()[0];
        gcSound._Play("bgm");
        // The fade lasts 0.5. After 10 frames the volume lies between its start and zero and the
        // clip still plays, and 30 more frames stop it and restore 0.8.
        gcSound._StopEffect("bgm", 0.5f);
        Application.Frame(10);
        Assert.InRange(src.volume, 0.01f, 0.79f);
        Assert.True(src.isPlaying);
        Application.Frame(30);
        Assert.False(src.isPlaying);
        Assert.Equal(0.8f, src.volume);

        gcSound._Play("bgm");
        gcSound._StopEffect("bgm", 0.5f);
        Application.Frame(10);
        // A direct stop in the middle of a fade still leaves the volume restored to 0.8.
        gcSound._Stop("bgm");
        Application.Frame(30);
        Assert.Equal(0.8f, src.volume);

        gcSound._Play("bgm");
        gcSound._Play("se");
        gcSound._StopEffect("bgm", 0.5f);
        Application.Frame(10);
        // Starting a fade on se ends the bgm fade at once, so bgm stops and its volume is
        // restored.
        gcSound._StopEffect("se", 0.5f);
        Assert.False(src.isPlaying);
        Assert.Equal(0.8f, src.volume);
    }

    [Fact]
    public void Destroy_ByName_FreesTheSlotForANewName()
    {
        gcSound._SetData("bgm");
        // bgm plus n1 to n9 make ten names, and se as the eleventh gets length 0, so it was not
        // registered.
        for (int i = 1; i < 10; ++i) gcSound._SetData("n" + i);
        gcSound._SetData("se");
        Assert.Equal(0f, gcSound._ReturnSoundLength("se"));

        gcSound._Destroy("bgm");
        // Unity destroys components at the end of the frame, so one frame passes before nine
        // sources are counted.
        Application.Frame();
        Assert.Equal(9, Sources().Length);
        gcSound._SetData("se");
        Assert.Equal(0.5f, gcSound._ReturnSoundLength("se"));
    }

    [Fact]
    public void Textreader_RegistersAndPlaysWhenItIsTheFirst()
    {
        // Called again so that Textreader, and not the constructor's manager, is the one
        // registered.
        Application.Quit();
        Textreader gcText = new GameObject("Text").AddComponent<Textreader>();
        // An AudioManager created later does not replace Textreader as GC.C_AudioManager.
        new GameObject("Second").AddComponent<AudioManager>();
        Assert.Same(gcText, GC.C_AudioManager);
        gcText._SetData("se");
        gcText._Play("se");
        Assert.True(gcText.GetComponent<AudioSource>().isPlaying);
    }
}
