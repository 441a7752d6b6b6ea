using System.Collections.Generic;

/// <summary>
/// The texts of the current language, keyed by the lowercased text they replace.
/// </summary>
public static class Texts {
    static readonly Dictionary<string, string> en = new Dictionary<string, string> {
        { "time:", "TIME:" }, { "activate", "ACTIVATE" }, { "deactivate", "DEACTIVATE" },
        { "share message", "Look at my game!" }, { "share using", "Share using" },
        { "play", "PLAY" }, { "options", "OPTIONS" }
    };
    static readonly Dictionary<string, string> es = new Dictionary<string, string> {
        { "time:", "TIEMPO:" }, { "activate", "ACTIVAR" }, { "deactivate", "DESACTIVAR" },
        { "share message", "¡Mira mi juego!" }, { "share using", "Compartir con" },
        { "play", "JUGAR" }, { "options", "OPCIONES" }
    };
    static readonly Dictionary<string, string> pt = new Dictionary<string, string> {
        { "time:", "TEMPO:" }, { "activate", "ATIVAR" }, { "deactivate", "DESATIVAR" },
        { "share message", "Olha o meu jogo!" }, { "share using", "Compartilhar com" },
        { "play", "JOGAR" }, { "options", "OPÇÕES" }
    };

    public static Dictionary<string, string> lang = en;

    public static void SetEN () {
        lang = en;
    }

    public static void SetES () {
        lang = es;
    }

    public static void SetPT () {
        lang = pt;
    }
}
