public class DummyScript
{
}
