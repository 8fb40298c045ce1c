#!/usr/bin/env bash
# Builds the program and runs the exe as a person would, against the stand-in in stubs/.
set -u
cd "$(dirname "$0")/.."
dotnet build -nologo -v q || exit 1
exe=$PWD/bin/Debug/net48/Program.exe port=18080 proxy=http://127.0.0.1:$port pass=0 fail=0
tmp=$(mktemp -d)
python3 stubs/ranking_server.py $port > "$tmp/server.log" &
server=$!
trap 'kill $server; rm -rf "$tmp"' EXIT
until (: > /dev/tcp/127.0.0.1/$port) 2>/dev/null; do sleep 0.2; done
cd "$tmp" && mkdir save

setting() { printf '%s\r\n' "$@" | iconv -t SHIFT_JIS > save/net_setting.dat; }
result() { # what, wanted, got
  if [ "$3" = "$2" ]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL $1: got $3, wanted $2"; fi
}
check() { # what, wanted exit code, arguments
  local what=$1 want=$2; shift 2
  http_proxy=$proxy mono "$exe" "$@"
  result "$what" "$want" $?
}

setting True 山田太郎
for score_rank in 5000:1 3000:2 9000:1 4000:3; do
  check "score ${score_rank%:*}" ${score_rank#*:} 1.0 1 ${score_rank%:*} 1 KEY
done
result "Shift_JIS name reaches the server" 4 "$(grep -c ' 山田太郎 rank' server.log)"
setting True 'Tom & Jerry'
check "name and key with &, + and space" 1 1.0 2 5000 1 K+Y
result "name and key reach the server whole" 1 "$(grep -c ' K+Y Tom & Jerry rank' server.log)"

setting False 山田太郎
check "flag False gives -1" 255 1.0 1 5000 1 KEY
setting True 山田太郎
check "four arguments give -2" 254 1.0 1 5000 1
proxy=http://127.0.0.1:18081 check "server unreachable gives -2" 254 1.0 1 5000 1 KEY
rm save/net_setting.dat
check "no settings file gives -2" 254 1.0 1 5000 1 KEY

echo "$pass passed, $fail failed"
[ $fail = 0 ]
