using Xunit;

public class EntitasTests
{
    [Fact]
    public void GroupFollowsComponentChangesAndDestroy()
    {
        var context = new GameContext();
        var group = context.GetGroup(GameMatcher.AllOf(GameMatcher.Position, GameMatcher.Hut));
        var hut = context.CreateEntity();
        hut.AddPosition(UnityEngine.Vector3.zero);
        Assert.Equal(0, group.count);

        hut.AddHut(1, "harvester");
        var other = context.CreateEntity();
        other.AddPosition(UnityEngine.Vector3.zero);
        other.AddHut(2, "harvester");
        Assert.Equal(new[] { hut, other }, group.GetEntities());
        Assert.Same(group, context.GetGroup(GameMatcher.AllOf(GameComponentsLookup.Hut, GameComponentsLookup.Position)));

        hut.RemoveHut();
        Assert.Equal(new[] { other }, group.GetEntities());

        context.DestroyEntity(other);
        Assert.Equal(0, group.count);
        Assert.Equal(new[] { hut }, context.GetEntities(GameMatcher.Position));
    }
}
