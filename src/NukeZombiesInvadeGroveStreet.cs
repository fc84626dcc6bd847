/*
 * Spawns a wave of sixteen hostile armed peds at fixed street positions when the B key is
 * released, and deletes them once every one of them is dead. The constructor hashes a relationship
 * group name once and hooks the tick and key handlers. OnKeyUp then puts each spawned ped into
 * that group. The sixteen Enemy fields are the shared state between the handlers. OnKeyUp fills
 * them only while none of them refers to an existing entity. OnTick deletes them only when all
 * sixteen exist and are dead, which lets B spawn the next wave.
 */
namespace NukeZombiesInvadeGroveStreet
{
    using System;
    using System.Windows.Forms;
    using GTA;
    using GTA.Math;
    using GTA.Native;

    public partial class NukeZombiesInvadeGroveStreet : Script
    {
        public NukeZombiesInvadeGroveStreet()
        {
            // The group hash is computed once here and reused for all sixteen peds of every wave
            // spawned in OnKeyUp.
            this.EnemyRelationShipGroup = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
            this.Tick += this.OnTick;
            this.KeyDown += this.OnKeyDown;
            this.KeyUp += this.OnKeyUp;
            // Interval is in milliseconds, so OnTick is scheduled to run roughly every 10 ms to
            // poll whether the wave is finished.
            this.Interval = 10;
        }

        /// <summary>
        /// Polls the current wave and clears it only when it has been completely defeated. It does
        /// nothing at all before the first wave exists.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // The checks are chained with &&, so evaluation stops at the first ped that is missing
            // or still alive. For example, with fifteen peds dead and Enemy9 alive, nothing is
            // deleted on this tick. The same holds if any single ped no longer exists: the whole
            // block is skipped.
            if (Entity.Exists(this.Enemy1) && this.Enemy1.IsDead &&
                Entity.Exists(this.Enemy2) && this.Enemy2.IsDead &&
                Entity.Exists(this.Enemy3) && this.Enemy3.IsDead &&
                Entity.Exists(this.Enemy4) && this.Enemy4.IsDead &&
                Entity.Exists(this.Enemy5) && this.Enemy5.IsDead &&
                Entity.Exists(this.Enemy6) && this.Enemy6.IsDead &&
                Entity.Exists(this.Enemy7) && this.Enemy7.IsDead &&
                Entity.Exists(this.Enemy8) && this.Enemy8.IsDead &&
                Entity.Exists(this.Enemy9) && this.Enemy9.IsDead &&
                Entity.Exists(this.Enemy10) && this.Enemy10.IsDead &&
                Entity.Exists(this.Enemy11) && this.Enemy11.IsDead &&
                Entity.Exists(this.Enemy12) && this.Enemy12.IsDead &&
                Entity.Exists(this.Enemy13) && this.Enemy13.IsDead &&
                Entity.Exists(this.Enemy14) && this.Enemy14.IsDead &&
                Entity.Exists(this.Enemy15) && this.Enemy15.IsDead &&
                Entity.Exists(this.Enemy16) && this.Enemy16.IsDead)
            {
                // Deleting all sixteen makes Entity.Exists false for each field. That is exactly
                // the condition OnKeyUp requires before it will spawn another wave.
                this.Enemy1.Delete();
                this.Enemy2.Delete();
                this.Enemy3.Delete();
                this.Enemy4.Delete();
                this.Enemy5.Delete();
                this.Enemy6.Delete();
                this.Enemy7.Delete();
                this.Enemy8.Delete();
                this.Enemy9.Delete();
                this.Enemy10.Delete();
                this.Enemy11.Delete();
                this.Enemy12.Delete();
                this.Enemy13.Delete();
                this.Enemy14.Delete();
                this.Enemy15.Delete();
                this.Enemy16.Delete();
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Runs on key release, so one press and release of B yields at most one spawn attempt.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Every field must be empty or refer to a removed entity. A B press while any ped of
            // the current wave still exists, dead or alive, is therefore ignored. A new wave can
            // only follow after OnTick has deleted the old one.
            if (e.KeyCode == Keys.B &&
                !Entity.Exists(this.Enemy1) &&
                !Entity.Exists(this.Enemy2) &&
                !Entity.Exists(this.Enemy3) &&
                !Entity.Exists(this.Enemy4) &&
                !Entity.Exists(this.Enemy5) &&
                !Entity.Exists(this.Enemy6) &&
                !Entity.Exists(this.Enemy7) &&
                !Entity.Exists(this.Enemy8) &&
                !Entity.Exists(this.Enemy9) &&
                !Entity.Exists(this.Enemy10) &&
                !Entity.Exists(this.Enemy11) &&
                !Entity.Exists(this.Enemy12) &&
                !Entity.Exists(this.Enemy13) &&
                !Entity.Exists(this.Enemy14) &&
                !Entity.Exists(this.Enemy15) &&
                !Entity.Exists(this.Enemy16))
            {
                // All sixteen peds are created from this single model name.
                string ZombiePedModel = "mp_m_freemode_01";
                // Each ped gets fixed world coordinates and the same heading of 28.856, so every
                // wave appears in the same spots facing the same way.
                this.Enemy1 = World.CreatePed(ZombiePedModel, new Vector3(76.233f, -1906.173f, 21.571f), 28.856f);
                this.Enemy2 = World.CreatePed(ZombiePedModel, new Vector3(87.334f, -1912.099f, 20.927f), 28.856f);
                this.Enemy3 = World.CreatePed(ZombiePedModel, new Vector3(92.488f, -1917.278f, 20.752f), 28.856f);
                this.Enemy4 = World.CreatePed(ZombiePedModel, new Vector3(102.042f, -1922.266f, 20.748f), 28.856f);
                this.Enemy5 = World.CreatePed(ZombiePedModel, new Vector3(112.438f, -1925.631f, 20.751f), 28.856f);
                this.Enemy6 = World.CreatePed(ZombiePedModel, new Vector3(118.025f, -1931.306f, 20.751f), 28.856f);
                this.Enemy7 = World.CreatePed(ZombiePedModel, new Vector3(119.249f, -1941.700f, 20.693f), 28.856f);
                this.Enemy8 = World.CreatePed(ZombiePedModel, new Vector3(116.803f, -1950.573f, 20.751f), 28.856f);
                this.Enemy9 = World.CreatePed(ZombiePedModel, new Vector3(112.324f, -1954.065f, 20.751f), 28.856f);
                this.Enemy10 = World.CreatePed(ZombiePedModel, new Vector3(104.520f, -1956.270f, 20.750f), 28.856f);
                this.Enemy11 = World.CreatePed(ZombiePedModel, new Vector3(94.715f, -1953.653f, 20.748f), 28.856f);
                this.Enemy12 = World.CreatePed(ZombiePedModel, new Vector3(90.198f, -1948.158f, 20.747f), 28.856f);
                this.Enemy13 = World.CreatePed(ZombiePedModel, new Vector3(85.667f, -1939.129f, 20.749f), 28.856f);
                this.Enemy14 = World.CreatePed(ZombiePedModel, new Vector3(78.341f, -1929.773f, 20.778f), 28.856f);
                this.Enemy15 = World.CreatePed(ZombiePedModel, new Vector3(69.223f, -1921.892f, 21.270f), 28.856f);
                this.Enemy16 = World.CreatePed(ZombiePedModel, new Vector3(94.847f, -1926.528f, 20.707f), 28.856f);

                // Each weapon is given with an ammo count of 1 and equipped immediately. The
                // pattern mostly alternates SMG and Pistol but breaks at Enemy11 and Enemy16,
                // giving seven SMGs and nine pistols in total.
                Enemy1.Weapons.Give(WeaponHash.SMG, 1, true, true);
                Enemy2.Weapons.Give(WeaponHash.Pistol, 1, true, true);
                Enemy3.Weapons.Give(WeaponHash.SMG, 1, true, true);
                Enemy4.Weapons.Give(WeaponHash.Pistol, 1, true, true);
                Enemy5.Weapons.Give(WeaponHash.SMG, 1, true, true);
                Enemy6.Weapons.Give(WeaponHash.Pistol, 1, true, true);
                Enemy7.Weapons.Give(WeaponHash.SMG, 1, true, true);
                Enemy8.Weapons.Give(WeaponHash.Pistol, 1, true, true);
                Enemy9.Weapons.Give(WeaponHash.SMG, 1, true, true);
                Enemy10.Weapons.Give(WeaponHash.Pistol, 1, true, true);
                Enemy11.Weapons.Give(WeaponHash.Pistol, 1, true, true);
                Enemy12.Weapons.Give(WeaponHash.SMG, 1, true, true);
                Enemy13.Weapons.Give(WeaponHash.Pistol, 1, true, true);
                Enemy14.Weapons.Give(WeaponHash.SMG, 1, true, true);
                Enemy15.Weapons.Give(WeaponHash.Pistol, 1, true, true);
                Enemy16.Weapons.Give(WeaponHash.Pistol, 1, true, true);

                // Each ped is placed in the relationship group whose hash the constructor computed
                // from the group name.
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy1, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy2, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy3, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy4, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy5, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy6, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy7, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy8, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy9, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy10, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy11, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy12, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy13, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy14, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy15, this.EnemyRelationShipGroup);
                Function.Call(Hash.SET_PED_RELATIONSHIP_GROUP_HASH, this.Enemy16, this.EnemyRelationShipGroup);

                // Each ped is tasked to fight the character that Game.Player.Character returns at
                // the moment the wave spawns.
                this.Enemy1.Task.FightAgainst(Game.Player.Character);
                this.Enemy2.Task.FightAgainst(Game.Player.Character);
                this.Enemy3.Task.FightAgainst(Game.Player.Character);
                this.Enemy4.Task.FightAgainst(Game.Player.Character);
                this.Enemy5.Task.FightAgainst(Game.Player.Character);
                this.Enemy6.Task.FightAgainst(Game.Player.Character);
                this.Enemy7.Task.FightAgainst(Game.Player.Character);
                this.Enemy8.Task.FightAgainst(Game.Player.Character);
                this.Enemy9.Task.FightAgainst(Game.Player.Character);
                this.Enemy10.Task.FightAgainst(Game.Player.Character);
                this.Enemy11.Task.FightAgainst(Game.Player.Character);
                this.Enemy12.Task.FightAgainst(Game.Player.Character);
                this.Enemy13.Task.FightAgainst(Game.Player.Character);
                this.Enemy14.Task.FightAgainst(Game.Player.Character);
                this.Enemy15.Task.FightAgainst(Game.Player.Character);
                this.Enemy16.Task.FightAgainst(Game.Player.Character);

                // Health is set to 3000 on every ped, which raises how much damage each one
                // absorbs before IsDead becomes true and it counts toward the OnTick cleanup.
                this.Enemy1.Health = 3000;
                this.Enemy2.Health = 3000;
                this.Enemy3.Health = 3000;
                this.Enemy4.Health = 3000;
                this.Enemy5.Health = 3000;
                this.Enemy6.Health = 3000;
                this.Enemy7.Health = 3000;
                this.Enemy8.Health = 3000;
                this.Enemy9.Health = 3000;
                this.Enemy10.Health = 3000;
                this.Enemy11.Health = 3000;
                this.Enemy12.Health = 3000;
                this.Enemy13.Health = 3000;
                this.Enemy14.Health = 3000;
                this.Enemy15.Health = 3000;
                this.Enemy16.Health = 3000;

                // With this flag set, only damage from the player affects these peds. Clearing the
                // wave through OnTick therefore depends on the player killing all sixteen.
                this.Enemy1.IsOnlyDamagedByPlayer = true;
                this.Enemy2.IsOnlyDamagedByPlayer = true;
                this.Enemy3.IsOnlyDamagedByPlayer = true;
                this.Enemy4.IsOnlyDamagedByPlayer = true;
                this.Enemy5.IsOnlyDamagedByPlayer = true;
                this.Enemy6.IsOnlyDamagedByPlayer = true;
                this.Enemy7.IsOnlyDamagedByPlayer = true;
                this.Enemy8.IsOnlyDamagedByPlayer = true;
                this.Enemy9.IsOnlyDamagedByPlayer = true;
                this.Enemy10.IsOnlyDamagedByPlayer = true;
                this.Enemy11.IsOnlyDamagedByPlayer = true;
                this.Enemy12.IsOnlyDamagedByPlayer = true;
                this.Enemy13.IsOnlyDamagedByPlayer = true;
                this.Enemy14.IsOnlyDamagedByPlayer = true;
                this.Enemy15.IsOnlyDamagedByPlayer = true;
                this.Enemy16.IsOnlyDamagedByPlayer = true;

                // The subtitle stays on screen for 10000 ms, that is ten seconds. Because it sits
                // inside the guard, it appears only when a wave was actually spawned.
                GTA.UI.ShowSubtitle("Nuke Town Zombies Are Invading Grove Street!", 10000);
            }
        }
    }
}
