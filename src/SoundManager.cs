/*
 * Crossfades three music tracks for the menu, play and end-game phases. Start adds three audio
 * sources and starts every track at zero volume. Update then raises the source matching _state
 * toward full volume and lowers the others. Execute and End, called by the manager, switch _state.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SoundManager : GameComponent
{
    [SerializeField]
    private CustomClip _menuTrack;
    [SerializeField]
    private CustomClip _gameTrack;
    [SerializeField]
    private CustomClip _endGameTrack;

    enum SoundState
    {
        Menu,
        Game,
        End
    }

    private KeyValuePair<SoundState, AudioSource> _sourceMenu;
    private KeyValuePair<SoundState, AudioSource> _sourceGame;
    private KeyValuePair<SoundState, AudioSource> _sourceEndGame;

    /// <summary>
    /// Volume change per second: at 1 a track fades fully in or out in one second, at 0.5 in two.
    /// </summary>
    [SerializeField]
    private float _fadeSpeeed = 1f;

    private List<KeyValuePair<SoundState, AudioSource>> _sources;

    private SoundState _state;

    private void Update()
    {
        foreach(var k in _sources)
        {
            if(k.Key == _state)
            {
                // MoveTowards never overshoots, so each volume stays between 0 and 1.
                k.Value.volume = Mathf.MoveTowards(k.Value.volume, 1f, _fadeSpeeed * Time.deltaTime);
            }
            else
            {
                k.Value.volume = Mathf.MoveTowards(k.Value.volume, 0f, _fadeSpeeed * Time.deltaTime);
            }
        }
    }

    public override void Initialize()
    {
        
    }

    public override void Execute(Action onSuccess = null)
    {
        _state = SoundState.Game;
    }

    public override void End(Action onEnd = null)
    {
        _state = SoundState.End;
    }


    protected override void Start()
    {
        // All three tracks start at once and stay silent until their phase comes up.
        _sourceMenu = new KeyValuePair<SoundState, AudioSource>(SoundState.Menu, gameObject.AddAudioSource());
        _sourceGame = new KeyValuePair<SoundState, AudioSource>(SoundState.Game, gameObject.AddAudioSource());
        _sourceEndGame = new KeyValuePair<SoundState, AudioSource>(SoundState.End, gameObject.AddAudioSource());

        _menuTrack.Play(_sourceMenu.Value);
        _gameTrack.Play(_sourceGame.Value);
        _endGameTrack.Play(_sourceEndGame.Value);

        _sourceMenu.Value.volume = 0f;
        _sourceGame.Value.volume = 0f;
        _sourceEndGame.Value.volume = 0f;

        _sources = new List<KeyValuePair<SoundState, AudioSource>>();
        _sources.Add(_sourceMenu);
        _sources.Add(_sourceGame);
        _sources.Add(_sourceEndGame);

        // Set before base.Start, so when registration brings this component to a later phase,
        // Execute or End can still override this menu state.
        _state = SoundState.Menu;

        // Registering last means the manager only sees this component once its sources exist.
        base.Start();
    }

}
