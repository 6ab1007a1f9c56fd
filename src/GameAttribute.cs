/*
 * Tagging a component with [Game] places it in the Game context.
 */
using Entitas.CodeGeneration.Attributes;

public sealed class GameAttribute : ContextAttribute {
    public GameAttribute() : base("Game") {}
}
