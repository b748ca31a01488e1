/*
 * Supplies the fixed GUIDs that identify shared parameters, for lookups such as
 * Element.get_Parameter(Guid) and ManageParameters.GetSharedParameter. Each property is a static
 * getter that builds a new Guid from a constant string on every call. The separate instances still
 * compare equal, so callers can compare or cache them. The class holds no state, and its
 * properties can be read in any order.
 */
using System;

namespace LibraryRevit
{
    public class SharedParametersGuid
    {
        /// <summary>
        /// get_Parameter(Guid) matches a shared parameter by this GUID alone. Renaming the
        /// parameter in a project still finds it, but a parameter of the same name made from
        /// another definition is not found.
        /// </summary>
        public static Guid PublishCode
        {
            get { return new Guid("2216fddd-8e9a-46fb-8be0-b9899ab70f76"); }
        }

        public static Guid PesoUnitario
        {
            get { return new Guid("4955d214-ac4b-4814-8b3f-e6321e852798"); }
        }

        public static Guid Nominal
        {
            get { return new Guid("90f376b5-16ba-4af0-a181-d61899f17ed4"); }
        }

        /// <summary>
        /// Built-in Revit parameters carry no GUID, so this GUID finds only a shared parameter
        /// defined with it, never a built-in parameter of a similar name.
        /// </summary>
        public static Guid Mark
        {
            get { return new Guid("1411f266-da7a-4faa-beb9-3848e3304161"); }
        }

        public static Guid Type
        {
            get { return new Guid("3764cae1-f753-4d29-91a9-360030428c73"); }
        }

        public static Guid Modulo
        {
            get { return new Guid("d88aed48-b817-4eb2-b5e1-2a783730b91d"); }
        }

        public static Guid Ubication
        {
            get { return new Guid("1e4625d0-94bf-43c4-bcc4-d30c3313905e"); }
        }

        public static Guid Level
        {
            get { return new Guid("d1f4b74a-6e43-45b0-aa0b-6f8fa6d3e0d0"); }
        }

        public static Guid Aplication
        {
            get { return new Guid("ef9d574f-750c-47ea-9759-7dc2b5a5a69c"); }
        }

        public static Guid HostDependent
        {
            get { return new Guid("8fbdd817-c066-41d5-83a8-052ef0c36785"); }
        }

        public static Guid DimRD
        {
            get { return new Guid("1fc67e22-9bd3-4ac5-886c-5cc6bfbc70fc"); }
        }
            
        /// <summary>
        /// Editing any of these strings leaves values already stored in projects under the old
        /// GUID, where this property can no longer reach them.
        /// </summary>
        public static Guid RD
        {
            get { return new Guid("42c1c387-e9e9-462a-92f3-35fa56d7f4f6"); }
        }

        public static Guid RE
        {
            get { return new Guid("37b5e378-fc5a-42da-9f0d-5acd9e8513a1"); }
        }

        public static Guid DimRE
        {
            get { return new Guid("92efcb0a-6917-4f6a-8ae3-1d7ed203e2a8"); }
        }

        public static Guid DimA
        {
            get { return new Guid("c51c0dfe-b2cb-45b1-a9ab-b459bc26e326"); }
        }

        public static Guid DimB
        {
            get { return new Guid("9bc2c296-2995-4611-accc-7cb1b7aac7f1"); }
        }

        public static Guid DimC
        {
            get { return new Guid("01fda57f-717a-4565-9684-4856b184e47c"); }
        }

        public static Guid DimD
        {
            get { return new Guid("624eb361-a088-4313-97d5-c17222eddd69"); }
        }
        public static Guid DimE
        {
            get { return new Guid("89e354ca-4e81-4d6b-9f9a-4b89af1c8dfd"); }
        }

        public static Guid DimF
        {
            get { return new Guid("c7d42957-da88-4911-b8c5-ce46029ca2dc"); }
        }

        public static Guid DimG
        {
            get { return new Guid("9bf7257c-5913-40c4-9090-cf9ad93dd150"); }
        }

        public static Guid DimH
        {
            get { return new Guid("45cfe9b7-5c6b-4929-a738-2f906a518cdb"); }
        }

        public static Guid DimI
        {
            get { return new Guid("96a11314-fda5-468a-8e5a-c1be951ac552"); }
        }

        /// <summary>
        /// The values must stay distinct across properties. If two properties shared one GUID, both
        /// lookups would return the same parameter.
        /// </summary>
        public static Guid DimAlfa
        {
            get { return new Guid("b23feba6-27a5-4337-8b47-23abd25b1127"); }
        }

        public static Guid DimBeta
        {
            get { return new Guid("b76bc033-773f-49c7-836b-6d68cb6dda6f"); }
        }

        public static Guid DimGamma
        {
            get { return new Guid("b1d41ca4-2d71-4c52-8577-ebbe89f75d70"); }
        }

        public static Guid Color
        {
            get { return new Guid("0e7903f1-6f69-49ea-8856-474cd9e8df88"); }
        }

        public static Guid Layer
        {
            get { return new Guid("12165b34-1019-4f7b-9570-a80e6eb90006"); }
        }

        public static Guid Frozen
        {
            get { return new Guid("71e8448e-253a-44a6-9b13-696d439168da"); }
        }

        public static Guid Multiply
        {
            get { return new Guid("f4e0920c-4531-482c-b47f-8b6267dfab89"); }
        }

        public static Guid Variable
        {
            get { return new Guid("e7940028-d811-4153-ac87-1636e789ea65"); }
        }

        public static Guid State
        {
            get { return new Guid("aabc1dc7-eff5-4a84-a602-3f0e802ab1e7"); }
        }

        public static Guid Position
        {
            get { return new Guid("6686db88-ded9-460d-b58e-5507058ae1bd"); }
        }

        /// <summary>
        /// This identifies a parameter and is unrelated to RebarSheetSchema.GuidSchema, which
        /// identifies an extensible storage schema.
        /// </summary>
        public static Guid Sheet
        {
            get { return new Guid("5e56520e-fc80-4e41-b52e-badfbeab0090"); }
        }

        public static Guid ShapeEdit
        {
            get { return new Guid("674cbd31-aee0-4979-991f-825e2b2c163d"); }
        }

        public static Guid Shape
        {
            get { return new Guid("f1d90846-5ef0-4e83-944f-23c11dc583b7"); }
        }

        public static Guid LookaHead
        {
            get { return new Guid("f1fbd6d6-8284-4dc7-801f-2df4563c13ba"); }
        }

        public static Guid RealStart
        {
            get { return new Guid("df23c8e7-04c3-45a8-ad06-12249da8552d"); }
        }

        public static Guid RealEnd
        {
            get { return new Guid("f962779e-930d-41bf-927e-dd3aae708813"); }
        }

        public static Guid ScheduledStart
        {
            get { return new Guid("9904a6f6-425a-4a31-bc21-9c2abc96ee86"); }
        }

        public static Guid ScheduledEnd
        {
            get { return new Guid("b83c9aab-cf00-45dc-96ef-26bbe2e05a32"); }
        }

        public static Guid ProductionOrder
        {
            get { return new Guid("37e0984b-592f-4b37-b612-ab58dee84a2b"); }
        }

        public static Guid BendSite
        {
            get { return new Guid("4fcf6653-6430-4d5c-87fb-5089fba9e2d7"); }
        }

        public static Guid EnabledSite
        {
            get { return new Guid("d9464dd3-06a3-4c56-8c6b-35d29cca412a"); }
        }

        public static Guid Length
        {
            get { return new Guid("469be0a8-7772-4ed5-ac8b-073d39f74b13"); }
        }

        public static Guid LengthFH
        {
            get { return new Guid("5443cc1a-27f5-4622-a2c7-630f27e25bf1"); }
        }

        /// <summary>
        /// These two names start in lower case but work like the others, and callers must match the
        /// casing exactly.
        /// </summary>
        public static Guid sheetRevision
        {
            get { return new Guid("eebf74dd-7fee-47c5-8152-3240f4e538fb"); }
        }

        public static Guid sheetDescription
        {
            get { return new Guid("3a0b16e5-07d8-444b-90fb-7d2cea7dedf2"); }
        }


    }
}
