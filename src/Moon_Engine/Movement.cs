/*
 * Moves a 3D object either by simple physics or along a scripted curve, chosen by mode on each
 * Update. Physics mode integrates rotation and position from thrusts, gravity and drag, and clamps
 * thrust, acceleration, velocity, position and rotation against per-axis limits where a zero limit
 * means no limit. Each clamp records which axes it hit in hitMax and hitMin, and the zeroing steps
 * read those flags right after the clamp they belong to, so their order inside PhysicsUpdate
 * matters. Transform turns the result into a world matrix, and ElasticCollision exchanges
 * velocities with another Movement using both masses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Moon_Engine;

namespace Moon_Engine
{
    public class Movement
    {
        public enum modes
        {
            physics,
            scripted
        }

        public Vector3 position = Vector3.Zero;
        public Vector3 thrust = Vector3.Zero;
        public Vector3 lastThrust = Vector3.Zero;
        public Vector3 velocity = Vector3.Zero;
        public Vector3 acceleration = Vector3.Zero;
        public float mass = 1;

        public Vector3 rotation = Vector3.Zero;
        public Vector3 rotationalThrust = Vector3.Zero;
        public Vector3 rotationalAcceleration = Vector3.Zero;
        public Vector3 rotationalVelocity = Vector3.Zero;

        public Vector3 maximumRotation = Vector3.Zero;
        public Vector3 minimumRotation = Vector3.Zero;

        public Vector3 gravity = Vector3.Zero;
        public Vector3 drag = Vector3.Zero;
        public Vector3 rotationalDrag = Vector3.Zero;


        public Vector3 maximumThrust = Vector3.Zero;
        public Vector3 minimumThrust = Vector3.Zero;

        public Vector3 maximumAcceleration = Vector3.Zero;
        public Vector3 minimumAcceleration = Vector3.Zero;

        public Vector3 maximumVelocities = Vector3.Zero;
        public Vector3 minimumVelocities = Vector3.Zero;

        public Vector3 maximumPositions = Vector3.Zero;
        public Vector3 minimumPositions = Vector3.Zero;

        public bool zeroVelocityAtPositionBoundary=true;
        public bool zeroRotationalVelocityAtRotationLimit=true;
        public bool selfCorrectZAxis = true;
        public float selfCorrectZAxisSpeed =1;

        /// <summary>
        /// Per-axis flags, 1 when the latest EnforceLimits call clamped that axis; every call
        /// resets them, so they only describe the last clamp.
        /// </summary>
        Vector3 hitMax = Vector3.Zero;
        Vector3 hitMin = Vector3.Zero;

        

        public Curve3D curvePosition = new Curve3D();

        /// <summary>
        /// Seconds accumulated by ScriptedUpdate and used as the curve parameter; physics mode does
        /// not advance it.
        /// </summary>
        public float time = 0;

        public modes mode = modes.physics; 

        public Movement(){ }


        public Matrix Transform
        {
            get
            {
                // Rotations about X, then Y, then Z, then the translation; with XNA's row vectors
                // a point is turned about X first and moved last.
                return Matrix.CreateRotationX(rotation.X) * Matrix.CreateRotationY(rotation.Y) * Matrix.CreateRotationZ(rotation.Z) * Matrix.CreateTranslation(position);
            }
        }

        
        public void Update( GameTime gameTime)
        {

            switch (mode)
            {
                case modes.physics:
                    PhysicsUpdate(gameTime);
                    break;

                case modes.scripted:
                    ScriptedUpdate(gameTime);
                    break;
            }

        }

        public void InitScripting()
        {
            // Sets tangents on curvePosition ahead of GetPointOnCurve; ScriptedUpdate does not do
            // this itself.
            curvePosition.SetTangents();
        }

        public void ScriptedUpdate(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            time += elapsed;
            position = curvePosition.GetPointOnCurve(time);
        }

        public void PhysicsUpdate(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (selfCorrectZAxis)
            {
                SelfCorrectZAxis(elapsed);
            }

            // Rotational acceleration is the rotational thrust as is, with no mass or drag;
            // velocity is updated before rotation, so this frame's velocity is the one that turns
            // it.
            rotationalAcceleration = rotationalThrust;
            rotationalVelocity = rotationalVelocity + (rotationalAcceleration * elapsed);
            rotation = rotation + (rotationalVelocity * elapsed);
            rotation = EnforceLimits(minimumRotation, maximumRotation, rotation);

            // Must follow the rotation clamp directly, because the next EnforceLimits call clears
            // the hit flags.
            if (zeroRotationalVelocityAtRotationLimit)
            {
                ZeroRotationalVelocityAtRotationLimit();
            }

            // Rotational thrust lasts one frame and has to be set again each frame, while thrust
            // stays until changed.
            rotationalThrust = new Vector3(0, 0, 0);

            // Drag comes off the previous velocity before this frame's acceleration is added.
            velocity = ApplyDrag(elapsed, velocity);
            thrust = EnforceLimits(minimumThrust, maximumThrust, thrust);
            // Mass is not used here; thrust and gravity act directly as acceleration.
            acceleration = (thrust + gravity);
            acceleration = EnforceLimits( minimumAcceleration, maximumAcceleration, acceleration);

            
            
            velocity = velocity + (acceleration * elapsed);
            velocity = EnforceLimits(minimumVelocities, maximumVelocities, velocity);
           
            position = position + (velocity * elapsed);
            position = EnforceLimits(minimumPositions, maximumPositions, position);

            // Reads the flags from the position clamp just above; only X and Y velocity are
            // stopped, and Z velocity is left as is.
            if (zeroVelocityAtPositionBoundary)
            {
                ZeroVelocityAtPositionBoundary();
            }
           
            lastThrust = thrust;
        }

        /// <summary>
        /// Shrinks each velocity component toward zero by drag times delta without crossing it:
        /// with velocity X 1, drag X 5 and delta 0.5, 1 minus 2.5 gives -1.5, which is set to 0.
        /// </summary>
        public Vector3 ApplyDrag(float delta, Vector3 velocity)
        {
            if (drag == Vector3.Zero)
            {
                return velocity;
            }

            if (velocity.X > 0)
            {
                velocity.X = velocity.X - (drag.X * delta);
                if (velocity.X < 0)
                {
                    velocity.X = 0;
                }

            }
            else if (velocity.X < 0)
            {
                velocity.X = velocity.X + (drag.X * delta);
                if (velocity.X > 0)
                {
                    velocity.X = 0;
                }
            }

            if (velocity.Y > 0)
            {
                velocity.Y = velocity.Y - (drag.Y * delta);
                if (velocity.Y < 0)
                {
                    velocity.Y = 0;
                }
            }
            else if (velocity.Y < 0)
            {
                velocity.Y = velocity.Y + (drag.Y * delta);
                if (velocity.Y > 0)
                {
                    velocity.Y = 0;
                }
            }

            if (velocity.Z > 0)
            {
                velocity.Z = velocity.Z - (drag.Z * delta);
                if (velocity.Z < 0)
                {
                    velocity.Z = 0;
                }

            }
            else if (velocity.Z < 0)
            {
                velocity.Z = velocity.Z + (drag.Z * delta);
                if (velocity.Z > 0)
                {
                    velocity.Z = 0;
                }
            }

            return velocity;
        }

        /// <summary>
        /// A limit component of 0 turns that side off, so a value cannot be clamped to exactly
        /// zero; with max X 10, an actual X of 12 becomes 10 and sets hitMax.X to 1. At most one
        /// side per axis is flagged per call.
        /// </summary>
        public Vector3 EnforceLimits(Vector3 min, Vector3 max, Vector3 actual)
        {
            hitMax = new Vector3(0, 0, 0);
            hitMin = new Vector3(0, 0, 0);
            //Z
            if (max.Z != 0 && actual.Z > max.Z)
            {
                actual.Z = max.Z;
                hitMax.Z = 1;
                
            }
            else if (min.Z != 0 && actual.Z < min.Z)
            {
                actual.Z = min.Z;
                hitMin.Z = 1;
            }
            //X axis
            if (max.X != 0 && actual.X > max.X)
            {
                actual.X = max.X;
                hitMax.X = 1;
            }
            else if (min.X != 0 && actual.X < min.X)
            {
                actual.X = min.X;
                hitMin.X = 1;
            }

            // Y axis
            if (max.Y != 0 && actual.Y > max.Y)
            {
                actual.Y = max.Y;
                hitMax.Y = 1;
            }
            else if (min.Y != 0 && actual.Y < min.Y)
            {
                actual.Y = min.Y;
                hitMin.Y = 1;
            }

           

            
            return actual;
        }

        public void ZeroRotationalVelocityAtRotationLimit()
        {
            if (hitMax.X > 0)
            {
                rotationalVelocity.X = 0;
            }
            if (hitMin.X > 0)
            {
                rotationalVelocity.X = 0;
            }

            if (hitMax.Y > 0)
            {
                rotationalVelocity.Y = 0;
            }
            if (hitMin.Y > 0)
            {
                rotationalVelocity.Y = 0;
            }
            if (hitMax.Z > 0)
            {
                rotationalVelocity.Z = 0;
            }
            if (hitMin.Z > 0)
            {
                rotationalVelocity.Z = 0;
            }
        }

        public void ZeroVelocityAtPositionBoundary()
        {
            if (hitMax.X>0)
            {
                velocity.X = 0;
            }
            if (hitMin.X > 0)
            {
                velocity.X = 0;
            }

            if (hitMax.Y > 0)
            {
                velocity.Y = 0;
            }
            if (hitMin.Y > 0)
            {
                velocity.Y = 0;
            }
        }

        public void SelfCorrectZAxis(float delta)
        {
            if (rotation.Z > 0)
            {
                rotation.Z -= selfCorrectZAxisSpeed * delta;
            }
            if (rotation.Z < 0)
            {
                rotation.Z += selfCorrectZAxisSpeed * delta;

            }

            // The nudges above can overshoot and flip back, e.g. Z 0.01 with a step of 0.016 goes
            // to -0.006 and then back to 0.01; once Z is inside plus or minus 0.025 with no Z
            // rotational velocity, it is snapped to exactly zero.
            if (rotation.Z != 0 && .025 > rotation.Z && rotation.Z > -.025
                && rotationalVelocity.Z == 0)
            {
                rotation.Z = 0;
                rotationalVelocity.Z = 0;
            }
        }




        /// <summary>
        /// Applies the one-dimensional elastic collision formula to whole velocity vectors,
        /// computing both results from copies before either is assigned. This object gets (v1(m1 -
        /// m2) + 2 m2 v2)/(m1 + m2) and the subject the mirror formula, with v1 and m1 for this
        /// object and v2 and m2 for the subject, whatever the local names say. With masses 1 and 1,
        /// v1 (2,0,0) and v2 zero, this object ends at zero and the subject at (2,0,0), so equal
        /// masses swap velocities.
        /// </summary>
        public void ElasticCollision( Movement subject  )
        {
            Vector3 subjectVelocity = subject.velocity;
            Vector3 thisVelocity = velocity;
            Vector3 finalSubjectVelocity = new Vector3(0, 0, 0);
            Vector3 finalThisVelocity = new Vector3(0, 0, 0);

            float thisMass = mass;
            float subjectMass = subject.mass;

            finalSubjectVelocity = ((thisVelocity * (thisMass - subjectMass)) + (2 * subjectMass * subjectVelocity)) / (thisMass + subjectMass);
            finalThisVelocity = ((subjectVelocity * (subjectMass - thisMass)) + (2 * thisMass * thisVelocity)) / (thisMass + subjectMass);

            
            velocity = finalSubjectVelocity;
            subject.velocity = finalThisVelocity;


        }

        public void Debug()
        {
           
           
        }

        


    }
}
