namespace NukeZombiesInvadeGroveStreet
{
    using GTA;

    public partial class NukeZombiesInvadeGroveStreet
    {
        // One handle per enemy of the wave, created in OnKeyUp and deleted in OnTick.
        private Ped Enemy1;
        private Ped Enemy2;
        private Ped Enemy3;
        private Ped Enemy4;
        private Ped Enemy5;
        private Ped Enemy6;
        private Ped Enemy7;
        private Ped Enemy8;
        private Ped Enemy9;
        private Ped Enemy10;
        private Ped Enemy11;
        private Ped Enemy12;
        private Ped Enemy13;
        private Ped Enemy14;
        private Ped Enemy15;
        private Ped Enemy16;

        // The hash of the "HATES_PLAYER" relationship group, computed in the constructor.
        private int EnemyRelationShipGroup;
    }
}
