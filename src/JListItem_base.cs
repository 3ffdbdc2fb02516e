/*
 * Empty JObject subclass that declares no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

using DG.Tweening;

namespace Zensator{
    public class JListItem_base : JObject {

    }
} // namespace Zensator
